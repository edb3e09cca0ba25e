using System.IO;
using System.IO.Compression;
using System.Text;

namespace ZaldeVio.Plugin.SystemMonitor.Wrappers
{
    /// <summary>
    /// GZip-compresses UTF-8 text for the .json.gz downloads.
    /// </summary>
    public static class GZipWrapper
    {
        public static byte[] Zip(string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(bytes, 0, bytes.Length);
                }

                return output.ToArray();
            }
        }
    }
}
