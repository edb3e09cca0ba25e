using System;
using System.Xml.Serialization;
using System.Globalization;

namespace PromotionEngine.Core.Conditions
{
    /// <summary>
    /// Condition validating the sale transction time and whether it is in interval
    /// between <see cref="From"/> and <see cref="To"/>.
    /// </summary>
    [Serializable]
    // XmlSerializer:
    [XmlRoot(ElementName = "Date")]
    // DataContracSerializer and NetDataContractSerializer:
    [System.Runtime.Serialization.DataContract(Name = "Date")]
    public class DateCondition : PromotionCondition
    {
        /// <summary>
        /// The starting date in ISO format.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "from", IsRequired = true)]
        [XmlAttribute("from")]
        public string From { get; set; }

        /// <summary>
        /// The ending date in ISO format.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "to", IsRequired = true)]
        [XmlAttribute("to")]
        public string To { get; set; }

        internal override bool ValidateCondition(InternalState state)
        {
            // Parses on every check; a From or To value that is not exactly yyyy-MM-dd throws
            // here.
            var fromDate = DateTime.ParseExact(From, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            var toDate = DateTime.ParseExact(To, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            // Drops the time of day by formatting and reparsing, so a sale at 23:59 on the To date
            // still matches. Both bounds are inclusive.
            var saleDate = DateTime.ParseExact(state.RegisterState.Sale.CreatedAt.ToString("yyyy-MM-dd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
            return fromDate <= saleDate && saleDate <= toDate;
        }
    }
}
