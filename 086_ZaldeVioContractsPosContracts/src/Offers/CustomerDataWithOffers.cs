/*
 * Customer record extended with a list of offers. The constructor starts the list empty, but
 * data-contract deserialization skips constructors, so the list may be null there.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Offers
{
    [Serializable]
    [DataContract]
    public class CustomerDataWithOffers : CustomerData
    {
        [DataMember(Name = "offers")]
        [XmlElement(ElementName = "offers")]
        public virtual List<OfferData> Offers { get; set; }

        public CustomerDataWithOffers()
        {
            Offers = new List<OfferData>();
        }
    }
}
