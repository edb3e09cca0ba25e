using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace ZaldeVio.Plugin.StationMapper.Extensions
{
    public static class JsonExtensions
    {
        private static readonly JsonSerializer CamelCaseSerializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() });

        public static JToken ToCamelCaseJson(this object value)
        {
            return JToken.FromObject(value, CamelCaseSerializer);
        }
    }
}
