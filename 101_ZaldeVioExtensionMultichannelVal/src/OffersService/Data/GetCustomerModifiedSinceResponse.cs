namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a response to GetCustomerModifiedSince() operation.
    /// </summary>
    [DataContract]
    public class GetCustomerModifiedSinceResponse
    {
        /// <summary>
        /// DataContractSerializer does not run this constructor when deserializing, so Customers
        /// stays null unless present in the message.
        /// </summary>
        public GetCustomerModifiedSinceResponse() 
        { }

        /// <summary>
        /// Gets or sets the partial data describing customers modified since provided timestamp.
        /// </summary>
        [DataMember(Name = "customers")]
        public PartialCustomerInfo[] Customers { get; set; }   
    }
}
