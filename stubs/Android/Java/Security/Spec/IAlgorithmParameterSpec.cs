// Part of the Android stand-in: java.security.spec.AlgorithmParameterSpec.
namespace Java.Security.Spec
{
    public interface IAlgorithmParameterSpec
    {
    }
}
