/*
 * Matches when the register's store ID is among the pipe-separated IDs in Id.
 */
namespace PromotionEngine.Core.Conditions
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "Store")]
    [DataContract(Name = "Store")]
    public class StoreCondition : PromotionCondition
    {
        [XmlAttribute("id")]
        [DataMember(Name = "id", IsRequired = true)]
        public string Id { get; set; }

        internal override bool ValidateCondition(InternalState state)
        {
            // Entries are trimmed and parsed as invariant long on every check; an empty or
            // non-numeric entry throws FormatException.
            return this.Id.Split('|').Select(c => long.Parse(c.Trim(), CultureInfo.InvariantCulture)).Contains(state.RegisterState.StoreId);
        }
    }
}
