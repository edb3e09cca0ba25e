/*
 * A serializable data-contract record for one ingredient line, holding a numeric code, a quantity
 * and a name.
 */
using System.Runtime.Serialization;

namespace ZaldeVio.Plugin.GalleDor.Model {

    [DataContract]
    public class Ingredient {
        [DataMember]
        public int Code { get; set; }
        [DataMember]
        public int Quantity { get; set; }
        [DataMember]
        public string Name { get; set; }
    }
}
