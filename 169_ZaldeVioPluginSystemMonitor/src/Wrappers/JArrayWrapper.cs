using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Plugin.SystemMonitor.Wrappers
{
    /// <summary>
    /// Serializes a sequence with camel-case names and parses the result as a JSON array.
    /// </summary>
    public static class JArrayWrapper
    {
        public static JArray SerializeAndParseAsCamelCase(object values)
        {
            return JArray.Parse(JsonConvert.SerializeObject(values, JObjectWrapper.CamelCaseSettings));
        }
    }
}
