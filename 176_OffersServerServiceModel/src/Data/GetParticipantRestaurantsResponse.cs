/*
 * Reply listing restaurants under the key restaurants, starting as an empty list when built in
 * code.
 */
using System.Collections.Generic;
using System.Runtime.Serialization; 

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class GetParticipantRestaurantsResponse
    {
        /// <summary>
        /// Deserialization skips constructors, so a reply read without the member has a null list.
        /// </summary>
        public GetParticipantRestaurantsResponse()
        {
            this.Restaurants = new List<RestaurantInfo>();
        }

        [DataMember(Name = "restaurants")]
        public System.Collections.Generic.ICollection<RestaurantInfo> Restaurants { get; set; }
    }
}
