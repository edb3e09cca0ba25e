/*
 * One restaurant's location and contact details: integer id, name, address, locality, zip code,
 * coordinates, opening hours and phone, all text except the id.
 */
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class RestaurantInfo
    {
        [DataMember(Name = "zipCode")]
        public string ZipCode { get; set; }

        [DataMember(Name="name")]
        public string Name { get; set; }

        /// <summary>
        /// Coordinates travel as strings, so no numeric format or range is checked here.
        /// </summary>
        [DataMember(Name = "latitude")]
        public string Latitude { get; set; }

        [DataMember(Name = "longitude")]
        public string Longitude  {get; set; }

        [DataMember(Name = "locality")]
        public string Locality { get; set; }

        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "address")]
        public string Address { get; set; }

        [DataMember(Name = "openingHours")]
        public string OpeningHours { get; set; }

        [DataMember(Name = "phone")]
        public string Phone { get; set; }
    }
}
