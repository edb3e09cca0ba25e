using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Exceptions;
using ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    /// <summary>
    /// The helpers the provider calls in the form of the version it was written against.
    /// </summary>
    public static class HttpResponseMessageExtensions
    {
        public static string UrlEncode<T>(this T instance)
        {
            return instance.ToQueryString();
        }

        public static Task<HttpResponseMessage> PostJsonAsync<T>(this HttpClient client, string requestUri, T body)
        {
            return client.PostJsonAsync(requestUri, body, false);
        }

        /// <summary>
        /// A failed status throws a RequestException with the server's ErrorResponse (code and message).
        /// </summary>
        public static HttpResponseMessage EnsureSuccess(this HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
            {
                return response;
            }

            var error = response.Content.ReadAsJsonObjectAsync().Result.ToObject<ErrorResponse>() ?? new ErrorResponse();
            throw new RequestException(error.ErrorMessage ?? response.ReasonPhrase, error.ErrorCode);
        }

        /// <summary>
        /// Reads the content as EnsureSuccess does, without a generic state machine: Mono fails to load one that two
        /// threads first use at once ("Recursive type definition detected").
        /// </summary>
        public static Task<T> DeserializeContentJsonAsAsync<T>(this HttpResponseMessage response)
        {
            return TaskEx.FromResult(response.Content.ReadAsJsonObjectAsync().Result.ToObject<T>());
        }

        public static JToken GetValue(this JToken token, string propertyName)
        {
            return token[propertyName];
        }

        public static void Add(this JToken token, string propertyName, JToken value)
        {
            ((JObject)token).Add(propertyName, value);
        }
    }
}
