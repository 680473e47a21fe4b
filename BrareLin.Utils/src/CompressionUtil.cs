/*
 * Compresses and decompresses byte arrays with GZip through in-memory streams; Decompress reverses
 * Compress, so a round trip returns the original bytes.
 */
namespace BrareLin.Utils
{
    using System.IO;
    using System.IO.Compression;

    /// <summary>
    /// GZip compression of byte arrays.
    /// </summary>
    public static class CompressionUtil
    {
        public static byte[] Compress(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(data, 0, data.Length);
                }
                // The GZipStream is disposed first so that it writes its last block and footer
                // into output; MemoryStream.ToArray still works after the stream is closed.
                return output.ToArray();
            }
        }

        public static byte[] Decompress(byte[] data)
        {
            using (var input = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
