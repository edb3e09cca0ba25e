/*
 * Deserializes JSON into T without throwing. Any exception gives default(T) and false.
 */
using System;
using Newtonsoft.Json;

namespace ZaldeVio.Plugin.BusinessComponents.Helpers
{
    public static class JsonConvertHelper
    {
        public static bool TryDeserializeObject<T>(string value, JsonSerializerSettings settings, out T response)
        {
            try
            {
                response = JsonConvert.DeserializeObject<T>(value, settings);
                // A null result, such as from the JSON text "null", also counts as failure.
                return response != null;
            }
            catch (Exception)
            {
                response = default(T);
                return false;
            }
        }
    }
}
