/*
 * Holds one shared Newtonsoft serializer, built once, that writes enum values as their names; the
 * controllers use it for their JSON responses.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZaldeVio.Plugin.ALRIDEX.Json
{
    public static class AlridexJsonSerializerSettings
    {
        public static readonly JsonSerializer DefaultJsonSerializer;

        static AlridexJsonSerializerSettings()
        {
            DefaultJsonSerializer = new JsonSerializer
            {
                Converters = { new StringEnumConverter() }
            };
        }
    }
}
