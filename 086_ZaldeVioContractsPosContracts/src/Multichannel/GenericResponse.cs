/*
 * Untyped reply returned by GenericValleroRequest, made of a success flag, string parameters and a
 * payload.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    [Serializable]
    [DataContract]
    public class GenericResponse
    {
        public GenericResponse()
        {
            Parameters = new Dictionary<string, string>();
        }

        [DataMember]
        public bool Success { get; set; }

        /// <summary>
        /// Declared as IDictionary, but the constructor fills it with a Dictionary. Success
        /// defaults to false.
        /// </summary>
        [DataMember]
        public IDictionary<String, String> Parameters { get; set; }

        [DataMember]
        public String Payload { get; set; }
    }
}
