namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Exceptions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides a base class for all OffersService WCF service faults.
    /// </summary>
    [DataContract]
    public abstract class OffersServiceFault
    {
        /// <summary>
        /// Gets or sets a value identifying the overall error category.
        /// </summary>
        [DataMember]
        public ErrorCode ErrorCode { get; set; }
    }
}
