/*
 * Data contract describing a restaurant, with camelCase member names used for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data {

    [DataContract]
    public class RestaurantInfo {

        [DataMember(Name = "zipCode")]
        public String ZipCode { get; set; }

        [DataMember(Name = "name")]
        public String Name { get; set; }

        [DataMember(Name = "latitude")]
        public String Latitude { get; set; }

        [DataMember(Name = "longitude")]
        public String Longitude { get; set; }

        [DataMember(Name = "locality")]
        public String Locality { get; set; }

        /// <summary>
        /// Id is the only numeric member; coordinates, zip code and the rest are carried as
        /// strings, so no number parsing happens when it is deserialized.
        /// </summary>
        [DataMember(Name = "id")]
        public Int32 Id { get; set; }

        [DataMember(Name = "address")]
        public String Address { get; set; }

        [DataMember(Name = "openingHours")]
        public String OpeningHours { get; set; }

        [DataMember(Name = "phone")]
        public String Phone { get; set; }
    }
}
