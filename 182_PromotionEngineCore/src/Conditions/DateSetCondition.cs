/*
 * Passes only when the sale's creation day is one of a '|'-separated list of yyyy-MM-dd dates. The
 * Dates setter parses the list once into _parsedDates, so each check is just a lookup of the
 * sale's date portion.
 */
namespace PromotionEngine.Core.Conditions
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// Condition validating the transaction's day.
    /// </summary>
    [Serializable]
    // XmlSerializer:
    [XmlRoot(ElementName = "DateSet")]
    // DataContracSerializer and NetDataContractSerializer:
    [System.Runtime.Serialization.DataContract(Name = "DateSet")]
    public class DateSetCondition : PromotionCondition
    {
        private string _dates;
        /// <summary>
        /// Starts empty, so a condition whose Dates was never set matches no sale.
        /// </summary>
        private DateTime[] _parsedDates = new DateTime[0];

        /// <summary>
        /// Delimiter separated list of dates. 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "dates", IsRequired = true)]
        [XmlAttribute("dates")]
        public string Dates
        {
            get { return _dates; }
            set
            {
                // Parsing finishes before _dates is assigned, so a malformed entry throws and
                // leaves both fields as they were.
                _parsedDates = value
                    .Split('|')
                    .Select(date => DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture))
                    .ToArray();
                _dates = value;
            }
        }

        internal override bool ValidateCondition(InternalState state)
        {
            var datePortion = state.RegisterState.Sale.CreatedAt.Date;
            // CreatedAt.Date drops the time of day, so a sale at any hour of a listed day matches
            // the midnight values parsed from Dates.
            return _parsedDates.Contains(datePortion);
        }
        
    }
}
