/*
 * Input for redeeming offers: the customer id, the ids of the offers, an override flag and a store
 * id.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    [Serializable]
    [DataContract]
    public class RedeemOffersParameters
    {
        [DataMember]
        public Int32 CustomerId { get; set; }

        [DataMember]
        public Int64[] OffersId { get; set; }

        [DataMember]
        public Boolean Overriden { get; set; }

        /// <summary>
        /// This member is not required on the wire; when it is absent, StoreId stays 0.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Int32 StoreId { get; set; }

    }
}
