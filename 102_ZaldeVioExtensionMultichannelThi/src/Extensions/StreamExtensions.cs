/*
 * Parses one JSON value from a stream. Disposing the readers also closes the stream that was
 * passed in, so it cannot be reused.
 */
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class StreamExtensions
    {
        public static JToken ReadJson(this Stream stream)
        {
            using (var jsonReader = new StreamReader(stream))
            using (var jsonTextReader = new JsonTextReader(jsonReader))
            {
                return JToken.ReadFrom(jsonTextReader);
            }
        }
    }
}
