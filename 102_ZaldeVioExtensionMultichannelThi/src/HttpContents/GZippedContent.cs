/*
 * Wraps another HTTP content and gzip-compresses its bytes as they are written to the request
 * stream. It copies the inner headers and adds a gzip Content-Encoding.
 */
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.HttpContents
{
    public class GZippedContent : HttpContent
    {
        private const string GZipContentEncoding = "gzip";
        private readonly HttpContent _content;

        public GZippedContent(HttpContent content)
        {
            _content = content;

            foreach (var header in content.Headers)
            {
                // TryAddWithoutValidation copies values as given, so the inner content type
                // carries over unchanged.
                Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            Headers.ContentEncoding.Add(GZipContentEncoding);
        }

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            // leaveOpen true keeps the transport stream open, and disposing the GZipStream writes
            // the final compressed block.
            using (var gZipStream = new GZipStream(stream, CompressionMode.Compress, true))
            {
                await _content.CopyToAsync(gZipStream);
            }
        }

        protected override bool TryComputeLength(out long length)
        {
            // The compressed size is unknown before writing, so the body goes without a
            // precomputed length.
            length = -1;

            return false;
        }
    }
}
