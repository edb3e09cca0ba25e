/*
 * Turns raw bytes into a gzip-decompressing stream or into UTF-8 text.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class ByteArrayExtensions
    {
        public static Stream DecompressAsGZip(this byte[] bytes)
        {
            // leaveOpen false means disposing the returned stream also closes the MemoryStream;
            // decompression happens as the caller reads.
            return new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress, false);
        }

        public static string ToUtf8(this byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
