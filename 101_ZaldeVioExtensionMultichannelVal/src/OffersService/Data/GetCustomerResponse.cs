namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a response to GetCustomer() operation.
    /// </summary>
    [DataContract]
    public class GetCustomerResponse
    {
        /// <summary>
        /// Not called during deserialization, so Customer may be null after a round trip.
        /// </summary>
        public GetCustomerResponse() 
        { }

        /// <summary>
        /// Gets or sets the data describing the customer.
        /// </summary>
        [DataMember(Name = "customer")]
        public CustomerInfo Customer { get; set; }   
    }
}
