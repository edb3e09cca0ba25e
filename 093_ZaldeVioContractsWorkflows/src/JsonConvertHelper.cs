/*
 * Wraps JsonConvert.DeserializeObject so that any exception, or a null result such as the JSON
 * text null, becomes false with the response set to default.
 */
using Newtonsoft.Json;

namespace ZaldeVio.Contracts.Workflows
{
    public static class JsonConvertHelper
    {
        public static bool TryDeserializeObject<T>(string value, JsonSerializerSettings settings, out T response)
        {
            try
            {
                response = JsonConvert.DeserializeObject<T>(value, settings);
                return response != null;
            }
            catch
            {
                response = default(T);
                return false;
            }
        }
    }
}
