/*
 * Describes an alert for a product: message key, two timing values, the monitor it targets,
 * related ingredient codes, whether acknowledgement is required, and an audio file.
 */
namespace ZaldeVio.Contracts.PosContracts.ProductsDb.Lanrarel
{
    using System;
    using System.Runtime.Serialization;
    using System.Collections.Generic;

    [Serializable]
    [DataContract]
    public class LanrarelAlert
    {
        [DataMember]
        public string MsgKey { get; set; }

        [DataMember]
        public int Time { get; set; }

        [DataMember]
        public int DisplayTime { get; set; }

        [DataMember]
        public AlridexDestination Monitor { get; set; }

        /// <summary>
        /// No constructor creates this list, so it is null until a caller or the deserializer sets
        /// it.
        /// </summary>
        [DataMember]
        public List<int> IngredientCodes { get; set; }

        [DataMember]
        public bool RequireAck { get; set; }

        [DataMember]
        public string AudioFile { get; set; }
    }
}
