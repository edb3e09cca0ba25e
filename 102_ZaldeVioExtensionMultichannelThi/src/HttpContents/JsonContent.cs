/*
 * HTTP content that writes a JSON token in compact form to the request stream, with an
 * application/json content type.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.HttpContents
{
    public class JsonContent : HttpContent
    {
        /// <summary>
        /// Every JsonContent instance is given this one shared header value.
        /// </summary>
        private static readonly MediaTypeHeaderValue JsonMediaType = new MediaTypeHeaderValue("application/json");
        private readonly JToken _json;

        public JsonContent(JToken json)
        {
            _json = json;
            Headers.ContentType = JsonMediaType;
        }

        protected override Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            // The StreamWriter uses UTF-8 without a byte order mark and is flushed rather than
            // disposed, so the transport stream stays open.
            return TaskEx.Run(() =>
                {
                    var jsonTextWriter = new Newtonsoft.Json.JsonTextWriter(new StreamWriter(stream))
                    {
                        Formatting = Newtonsoft.Json.Formatting.None
                    };

                    _json.WriteTo(jsonTextWriter);
                    jsonTextWriter.Flush();
                });
        }

        protected override bool TryComputeLength(out long length)
        {
            // The length is unknown until the JSON is written, so none is set in advance.
            length = -1;

            return false;
        }
    }
}
