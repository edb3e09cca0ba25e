using System.Collections.Generic;
using System.Runtime.Serialization;


namespace ZaldeVio.Contracts.TalvoNo.Config
{
    /// <summary>
    /// Config of food safety and temperature control.
    /// </summary>
    public class FoodSafetyConfig
    {
        /// <summary>
        /// Gets or sets the platen key.
        /// </summary>
        /// <value>
        /// The platen key.
        /// </value>
        [DataMember]
        public int PlatenKey { get; set; }

        /// <summary>
        /// Gets or sets the cot proteins.
        /// </summary>
        /// <value>
        /// The cot proteins.
        /// </value>
        [DataMember]
        public IList<FoodSafetyProteinConfig> Proteins { get; set; }

        /// <summary>
        /// Gets or sets the alerts.
        /// </summary>
        /// <value>
        /// The alerts.
        /// </value>
        [DataMember]
        public IList<FoodSafetyProteinAlertConfig> ProteinAlerts { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FoodSafetyConfig"/> class.
        /// </summary>
        public FoodSafetyConfig()
        {
            // Lists start empty so a config built in code can be filled without null checks. The
            // class has no DataContract attribute, so with DataContractSerializer its DataMember
            // marks take no effect and every public property is serialized by name.
            ProteinAlerts = new List<FoodSafetyProteinAlertConfig>();
            // Serializers may skip constructors on read, so a deserialized instance can still hold
            // null lists; check before use.
            Proteins = new List<FoodSafetyProteinConfig>();
        }
    }
}
