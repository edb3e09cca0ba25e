namespace PromotionEngine.Core.Conditions
{
    using System;
    using System.Linq;
    using System.Xml.Serialization;

    [Serializable]
    // XmlSerializer:
    [XmlRoot("TenderType")]
    // DataContracSerializer and NetDataContractSerializer:
    [System.Runtime.Serialization.DataContract(Name = "TenderType")]
    public class TenderTypeCondition : PromotionCondition
    {
        private string _id;
        private int[] _idSplit;
        /// <summary>
        /// Delimiter-separated list of tender type IDs to check for.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "id", IsRequired = false, EmitDefaultValue = false)]
        [XmlAttribute("id")]
        public string Id
        {
            get { return _id; }
            set {
                _id = value;
                // Parses eagerly, so a non-numeric id throws during deserialization. Empty entries
                // are skipped, so "1||2" gives [1, 2].
                _idSplit = value != null ? value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray() : new int[0];
            }
        }

        // Use this property to gain faster access for ids that in the SourceAttribute (string Id). This is just a cache. The id property should only be used for serialization/desirialization because it is a string
        [XmlIgnore]
        public int[] Ids
        {
            get { return _idSplit ?? new int[0]; }
        }

        internal override bool ValidateCondition(InternalState state)
        {
            // An empty or null Id matches no tender type.
            return _idSplit != null && _idSplit.Contains(state.RegisterState.TenderType);
        }
    }
}
