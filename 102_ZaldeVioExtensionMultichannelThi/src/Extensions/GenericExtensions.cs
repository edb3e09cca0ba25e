/*
 * Serializes any object to a Json.NET token, to indented JSON text, or to a URL query string built
 * from its readable public properties.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class GenericExtensions
    {
        public static JToken ToJson<T>(this T instance)
        {
            return JToken.FromObject(instance);
        }

        public static string ToIndentedJsonString<T>(this T instance)
        {
            return JsonConvert.SerializeObject(instance, Formatting.Indented);
        }

        public static string ToQueryString<T>(this T instance)
        {
            // Properties come from the static type T, not the runtime type, and properties whose
            // value is null are skipped.
            var pairs = typeof(T)
                .GetProperties()
                .Where(property => property.CanRead)
                .Select(property => new { property.Name, Value = property.GetValue(instance, null) })
                .Where(x => x.Value != null);
            // The collection from an empty parse has a ToString that URL-encodes and joins pairs,
            // e.g. StoreId=5 and CountryCode="US" give storeId=5&countryCode=US.
            NameValueCollection queryString = HttpUtility.ParseQueryString(string.Empty);

            foreach (var pair in pairs)
            {
                queryString.Add(pair.Name.ToCamelCase(), pair.Value.ToString());
            }

            return queryString.ToString();
        }
    }
}
