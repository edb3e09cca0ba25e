/*
 * Turns a GenericRequest into a plain object that the channel provider serializes to JSON,
 * carrying the action, the parameters, the payload and the store id.
 */
namespace ZaldeVio.Extension.Multichannel.Vallero
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Contracts.PosContracts.Multichannel;

    public class GenericRequestWrapper
    {
        [DataMember]
        public string Action { get; set; }

        [DataMember]
        public IEnumerable<KeyValuePair<string, string>> Parameters { get; set; }

        [DataMember]
        public string Payload { get; set; }

        [DataMember]
        public int StoreId { get; set; }

        public static GenericRequestWrapper FromGenericRequest(GenericRequest request)
        {
            return new GenericRequestWrapper
            {
                Action = request.Action,
                Parameters = request.Parameters?.Select(pair => new KeyValuePair<string, string>(pair.Key, pair.Value)),
                Payload = request.Payload,
                StoreId = request.StoreId
            };
        }
    }
}
