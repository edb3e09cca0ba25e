/*
 * Reads an HTTP body as one JSON token and wraps content for gzip sending.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.HttpContents;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class HttpContentExtensions
    {
        public static async Task<JToken> ReadAsJsonObjectAsync(this HttpContent httpContent)
        {
            using (var stream = await httpContent.ReadAsStreamAsync())
            {
                // An empty body gives an empty JObject instead of a parse error; this depends on
                // the returned stream supporting Length.
                if (stream.Length == 0)
                {
                    return new JObject();
                }

                using (var streamReader = new System.IO.StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    // Reads a single JSON value, which may be an object, an array or a scalar, so
                    // callers should check the token type.
                    return JToken.ReadFrom(jsonTextReader);
                }
            }
        }

        public static HttpContent Compressed(this HttpContent httpContent)
        {
            // Copies the wrapped content's headers and adds gzip Content-Encoding; see
            // GZippedContent.
            return new GZippedContent(httpContent);
        }
    }
}
