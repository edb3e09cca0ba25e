using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Screens
{
    /// <summary>
    /// Represents a dynamic screen property
    /// </summary>
    /// <remarks>
    /// key - value , is equal to this
    /// where key 
    /// PropertyKey = key, 
    /// Value = value
    /// </remarks>
    [System.Serializable]
    [DataContract]
    public class DynamicProperty
    {
        /// <summary>
        /// Screen property key
        /// </summary>
        [DataMember]
        public string PropertyKey { get; set; }

        /// <summary>
        /// Screen property value 
        /// </summary>
        [DataMember]
        public string Value { get; set; }
    }
}
