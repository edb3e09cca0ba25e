/*
 * Posts an object or JSON token as a JSON body, with optional gzip. The generic overload converts
 * the object to a JToken and passes it to the token overload, which wraps it in JsonContent and,
 * when compress is set, in GZippedContent.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.HttpContents;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class HttpClientExtensions
    {
        public static Task<HttpResponseMessage> PostJsonAsync<T>(this HttpClient client, string requestUri, T body, bool compress)
        {
            JToken jsonObject = body.ToJson();
            return client.PostJsonAsync(requestUri, jsonObject, compress);
        }

        public static Task<HttpResponseMessage> PostJsonAsync(this HttpClient client, string requestUri, JToken body, bool compress)
        {
            var jsonContent = new JsonContent(body);
            // The cast gives both branches of the conditional the common HttpContent type.
            var httpContent = compress ? jsonContent.Compressed() : (HttpContent) jsonContent;

            return client.PostAsync(requestUri, httpContent);
        }
    }
}
