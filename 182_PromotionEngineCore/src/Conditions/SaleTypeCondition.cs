/*
 * Matches a sale whose type equals any pipe-separated entry of Name, ignoring case.
 */
namespace PromotionEngine.Core.Conditions
{
    using System;
    using System.Linq;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "SaleType")]
    [DataContract(Name = "SaleType")]
    public class SaleTypeCondition : PromotionCondition
    {
        private string _name;
        private string[] _nameSplit;

        [XmlAttribute("name")]
        [DataMember(Name = "name", IsRequired = true)]
        public string Name
        {
            get
            {
                return this._name;

            }

            set
            {
                this._name = value;
                // The list is rebuilt on every assignment, dropping empty entries and trimming the
                // rest; a null value throws here, and ValidateCondition needs Name set first.
                this._nameSplit = value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Trim()).ToArray();
            }
        }

        /// <summary>
        /// The comparison ignores case under the invariant culture, so "A" matches "a".
        /// </summary>
        internal override bool ValidateCondition(InternalState state) => this._nameSplit.Contains(state.RegisterState.Sale.Type, StringComparer.InvariantCultureIgnoreCase);
    }
}
