/*
 * Untyped request envelope for one store, made of an action name, string parameters and a
 * free-form payload.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    [Serializable]
    [DataContract]
    public class GenericRequest
    {
        public GenericRequest()
        {
            // Gives callers an empty dictionary to fill. Deserialization does not run this
            // constructor, so Parameters can be null there.
            Parameters = new Dictionary<string, string>();
        }

        [DataMember]
        public Int32 StoreId { get; set; }

        [DataMember]
        public String Action { get; set; }

        [DataMember]
        public Dictionary<String, String> Parameters { get; set; }

        [DataMember]
        public String Payload { get; set; }
    }
}
