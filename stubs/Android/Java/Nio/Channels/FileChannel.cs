// Part of the Android stand-in: java.nio file channels.
using System.IO;
using System.Threading.Tasks;

namespace Java.Nio.Channels
{
    public class FileChannel : Java.Lang.Object
    {
        readonly FileStream _stream;

        internal FileChannel(FileStream stream) { _stream = stream; }

        public long Size() => _stream.Length;

        // Writes up to count bytes of the source channel here, from position on; gives the number written.
        public async Task<long> TransferFromAsync(FileChannel src, long position, long count)
        {
            var buffer = new byte[81920];
            _stream.Position = position;
            long written = 0;
            int read;
            while (written < count && (read = await src._stream.ReadAsync(buffer, 0, (int)System.Math.Min(buffer.Length, count - written))) > 0)
            {
                await _stream.WriteAsync(buffer, 0, read);
                written += read;
            }
            return written;
        }

        public override void Dispose() => _stream.Dispose();
    }
}
