namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Exceptions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a service fault that indicates that this customer has too many TagId changes
    /// to proceed.
    /// </summary>
    [DataContract]
    public class TagIdChangesLimitExceededFault : OffersServiceFault
    {
        /// <summary>
        /// Gets or sets the TagId change limit.
        /// </summary>
        [DataMember]
        public int TagIdChangesLimit { get; set; }
    }
}
