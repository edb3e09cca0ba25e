namespace ZaldeVio.Contracts.PosContracts.Offers
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The barcode type.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum OfferBarcodeType
    {
        /// <summary>
        /// The Offer.
        /// </summary>
        [EnumMember]
        Offer = 0,

        /// <summary>
        /// The Offer V 2.
        /// </summary>
        [EnumMember]
        OfferV2 = 1,

        // Further values named by callers built against another version of this enum.
        [EnumMember]
        None = 2
    }
}
