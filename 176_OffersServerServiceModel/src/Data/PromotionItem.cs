/*
 * Summary of one promotion: id, name, two descriptions and its parameters as string pairs.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class PromotionItem
    {
        [DataMember(Name = "id")]
        public long Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "shortDescription")]
        public string ShortDescription { get; set; }

        [DataMember(Name = "longDescription")]
        public string LongDescription { get; set; }

        /// <summary>
        /// Dictionaries go on the wire as a list of key/value entries rather than a plain object,
        /// and a null map is written as null.
        /// </summary>
        [DataMember(Name = "parameters")]
        public Dictionary<string, string> Parameters { get; set; }
    }
}
