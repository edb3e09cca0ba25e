/*
 * Reply wrapping one full customer profile under the key customer.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class GetCustomerResponse
    {
        [DataMember(Name = "customer")]
        public CustomerInfo Customer { get; set; }
    }
}
