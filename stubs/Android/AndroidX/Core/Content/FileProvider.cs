// Part of the Android stand-in: the file provider, content:// addresses of the app's files.
using System;
using System.IO;
using Android.Content;

namespace AndroidX.Core.Content
{
    public static class FileProvider
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            var path = Path.GetRelativePath(context.Phone.DataFolder, file.AbsolutePath);
            if (path.StartsWith("..") || Path.IsPathRooted(path))
                throw new ArgumentException("Failed to find configured root that contains " + file.AbsolutePath);
            return Android.Net.Uri.Parse("content://" + authority + "/" + path.Replace('\\', '/'));
        }
    }
}
