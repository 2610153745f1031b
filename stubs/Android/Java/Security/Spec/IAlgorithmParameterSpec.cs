// Part of the Android stand-in: java.security.spec.AlgorithmParameterSpec, the mark of key and cipher parameters.
namespace Java.Security.Spec
{
    public interface IAlgorithmParameterSpec
    {
    }
}
