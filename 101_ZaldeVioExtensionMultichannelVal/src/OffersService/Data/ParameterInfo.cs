namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a single Parameter entry from the promotion XML. The <see cref="Name"/> stands for the XML attribute name, while
    /// <see cref="Value"/> stands for the actual parameter value for a given offer.
    /// </summary>
    [DataContract]
    public class ParameterInfo
    {
        /// <summary>
        /// Gets or sets the name of this parameter (corresponding to XML Parameter Element Name attribute).
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the values of this parameter (corresponding to XML Parameter Element Value attribute).
        /// </summary>
        [DataMember]
        public string Value { get; set; }
    }
}
