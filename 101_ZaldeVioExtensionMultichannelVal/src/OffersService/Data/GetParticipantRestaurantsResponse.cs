namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a response to GetParticipantRestaurants() operation.
    /// </summary>
    [DataContract]
    public class GetParticipantRestaurantsResponse
    {
        /// <summary>
        /// Constructing it server-side guarantees an empty list rather than null when no
        /// restaurants match.
        /// </summary>
        public GetParticipantRestaurantsResponse()
        {
            // The deserializer skips constructors, so a received instance can still have a null
            // Restaurants.
            this.Restaurants = new List<RestaurantInfo>();
        }

        /// <summary>
        /// Gets or sets an array of RestaurantInfo objects.
        /// </summary>
        [DataMember(Name = "restaurants")]
        public ICollection<RestaurantInfo> Restaurants { get; set; }
    }
}
