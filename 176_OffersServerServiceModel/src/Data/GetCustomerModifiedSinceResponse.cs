/*
 * Reply listing partial customer profiles, without identity fields, under the key customers.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class GetCustomerModifiedSinceResponse
    {
        [DataMember(Name = "customers")]
        public PartialCustomerInfo[] Customers { get; set; }
    }
}
