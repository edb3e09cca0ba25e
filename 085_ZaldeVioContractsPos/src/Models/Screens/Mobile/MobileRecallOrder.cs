/*
 * Serializable summary of one recallable mobile order: an index, a staging flag, short and long
 * codes, and the customer's first and last name.
 */
using System;
using System.ServiceModel.Description;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Screens.Mobile
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class MobileRecallOrder
    {
        [System.Runtime.Serialization.DataMember]
        public int Index { get; set; }
        /// <summary>
        /// This is a public field, not a property; DataMember still serializes it, but code that
        /// reflects only over properties will miss it.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public StagingOrderFlags StagingOrderFlag;
        [System.Runtime.Serialization.DataMember]
        public string ShortCode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string LongCode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string FirstName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string LastName { get; set; }
    }
}
