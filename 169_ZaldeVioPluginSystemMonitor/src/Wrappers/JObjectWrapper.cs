using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace ZaldeVio.Plugin.SystemMonitor.Wrappers
{
    /// <summary>
    /// Serializes an object with camel-case names and parses the result as a JSON object, as the
    /// controllers answer it.
    /// </summary>
    public static class JObjectWrapper
    {
        internal static readonly JsonSerializerSettings CamelCaseSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        public static JObject SerializeAndParseAsCamelCase(object value)
        {
            return JObject.Parse(JsonConvert.SerializeObject(value, CamelCaseSettings));
        }
    }
}
