/*
 * Reply shape read from the bridge. Deserialization fails if either property is absent.
 */
using Newtonsoft.Json;

namespace ZaldeVio.Plugin.BusinessComponents.Model
{
    public class Np6MessagingResponse
    {
        [JsonProperty(Required = Required.Always)]
        public bool SuccessfulExecution { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Result { get; set; }
    }
}
