/*
 * Matches when the register's pod type equals any pipe-separated entry of Type, ignoring case.
 */
namespace PromotionEngine.Core.Conditions
{
    using System;
    using System.Linq;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "Pod")]
    [DataContract(Name = "Pod")]
    public class PodCondition : PromotionCondition
    {
        private string _type;
        private string[] _typeSplit;

        [XmlAttribute("type")]
        [DataMember(Name = "type", IsRequired = true)]
        public string Type
        {
            get
            {
                return this._type;

            }
            set
            {
                this._type = value;
                // Split once on assignment: empty entries are removed and the rest trimmed, so "A
                // | B" yields A and B; a null value throws.
                this._typeSplit = value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Trim()).ToArray();
            }
        }

        /// <summary>
        /// Reads the pod type from the register state, not from the sale.
        /// </summary>
        internal override bool ValidateCondition(InternalState state) => this._typeSplit.Contains(state.RegisterState.PodType, StringComparer.InvariantCultureIgnoreCase);
    }
}
