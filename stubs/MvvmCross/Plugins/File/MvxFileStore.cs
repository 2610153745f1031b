// Part of the MvvmCross replacement: the file plug-in, files in the app's files folder.
using System;
using System.IO;
using Android.StandIn;

namespace MvvmCross.Plugins.File
{
    public interface IMvxFileStore
    {
        string PathCombine(string items0, string items1);

        string NativePath(string path);

        void EnsureFolderExists(string folderPath);

        void WriteFile(string path, Action<Stream> writeMethod);

        bool TryMove(string from, string to, bool overwrite);
    }
}

namespace MvvmCross.Plugins.File.Droid
{
    public class MvxAndroidFileStore : IMvxFileStore
    {
        string Root => Path.Combine(Phone.Current.DataFolder, "files");

        public string PathCombine(string items0, string items1) => Path.Combine(items0, items1);

        public string NativePath(string path) => Path.Combine(Root, path);

        public void EnsureFolderExists(string folderPath) => Directory.CreateDirectory(NativePath(folderPath));

        public void WriteFile(string path, Action<Stream> writeMethod)
        {
            var fullPath = NativePath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            using (var stream = System.IO.File.Create(fullPath))
                writeMethod(stream);
        }

        public bool TryMove(string from, string to, bool overwrite)
        {
            // Only IOException becomes false here; the MvvmCross file store also turns other
            // exceptions, such as UnauthorizedAccessException, into false, while this stub lets
            // them through.
            try
            {
                System.IO.File.Move(NativePath(from), NativePath(to), overwrite);
                return true;
            }
            catch (IOException exception)
            {
                MvvmCross.Platform.Mvx.Warning("Moving {0} to {1} failed: {2}", from, to, exception.Message);
                return false;
            }
        }
    }
}
