using System.Runtime.Serialization;

namespace OffersServer.ServiceModel.Data
{
     /// <summary> 
    /// Represents a <see cref="Promotion"/>'s available settings.
    /// </summary>
    [DataContract]
    public class ParameterInfo
    { 
        /// <summary>
        /// Gets or sets the <see cref="PromotionSetting"/>'s type name.
        /// </summary>
        /// <value>The type name value.</value>
        [DataMember]
        public string Name { get; set; } 

        /// <summary>
        /// Gets or sets the <see cref="PromotionSetting"/>'s value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public string Value { get; set; }
    }
}
