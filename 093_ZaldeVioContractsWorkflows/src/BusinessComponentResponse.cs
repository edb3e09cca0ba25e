/*
 * JSON reply of a business component; deserialization fails unless both properties are present and
 * non-null.
 */
using Newtonsoft.Json;

namespace ZaldeVio.Contracts.Workflows
{
    public class BusinessComponentResponse
    {
        [JsonProperty(Required = Required.Always)]
        public bool SuccessfulExecution { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Result { get; set; }
    }
}
