// Part of the Android stand-in: java.io files and file streams.
using System.IO;
using Java.Nio.Channels;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname) { AbsolutePath = Path.GetFullPath(pathname); }

        public string AbsolutePath { get; }

        public string Name => Path.GetFileName(AbsolutePath);

        public bool Exists() => System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath);
    }

    public class FileInputStream : Java.Lang.Object
    {
        public FileInputStream(string name) { Channel = new FileChannel(new FileStream(name, FileMode.Open, FileAccess.Read)); }

        public FileChannel Channel { get; }
    }

    public class FileOutputStream : Java.Lang.Object
    {
        public FileOutputStream(string name) { Channel = new FileChannel(new FileStream(name, FileMode.Create, FileAccess.Write)); }

        public FileChannel Channel { get; }
    }
}
