/*
 * Copies a file's bytes to another path through NIO file channels, with one overload that takes
 * Java File objects and one that takes path strings.
 */
using System.Threading.Tasks;
using Java.IO;
using Java.Nio.Channels;

namespace EvraLio.UI.Droid
{
    public static class FileUtils
    {
        public static Task CopyFileAsync(Java.IO.File sourceFile, Java.IO.File destFile)
        {
            return CopyFileAsync(sourceFile.AbsolutePath, destFile.AbsolutePath);
        }

        public static async Task CopyFileAsync(string sourceFile, string destFile)
        {
            using (var source = new FileInputStream(sourceFile).Channel)
            using (var destination = new FileOutputStream(destFile).Channel)
            {
                // The whole file is copied in one transfer, from position 0 for source.Size()
                // bytes, and both channels are disposed when the block ends.
                await destination.TransferFromAsync(source, 0, source.Size());
            }
        }
    }
}
