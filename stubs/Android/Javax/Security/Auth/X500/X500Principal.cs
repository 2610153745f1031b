// Part of the Android stand-in: javax.security.auth.x500.X500Principal.
namespace Javax.Security.Auth.X500
{
    public class X500Principal : Java.Lang.Object
    {
        public X500Principal(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
