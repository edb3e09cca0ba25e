namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a response to GetCustomerWithOffers() operation.
    /// </summary>
    [DataContract]
    public class GetCustomerWithOffersResponse
    {
        /// <summary>
        /// Not called during deserialization, so Customer may be null after a round trip.
        /// </summary>
        public GetCustomerWithOffersResponse() 
        { }

        /// <summary>
        /// Gets or sets the data describing the customer.
        /// </summary>
        [DataMember(Name = "customer")]
        public CustomerInfoWithOffers Customer { get; set; }
    }
}
