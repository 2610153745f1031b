// Part of the Android stand-in: java.io.FileDescriptor.
namespace Java.IO
{
    public sealed class FileDescriptor : Java.Lang.Object
    {
        internal FileDescriptor(string name) { Name = name; }

        internal string Name { get; }
    }
}
