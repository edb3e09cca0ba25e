using System;
using System.Xml.Serialization;
using System.Linq;

namespace PromotionEngine.Core.Conditions
{
    /// <summary>
    /// Condition validating the day of week.
    /// </summary>
    [Serializable]
    // XmlSerializer:
    [XmlRoot(ElementName = "DayOfWeek")]
    // DataContracSerializer and NetDataContractSerializer:
    [System.Runtime.Serialization.DataContract(Name = "DayOfWeek")]
    public class DayOfWeekCondition : PromotionCondition
    {
        /// <summary>
        /// Delimiter separated list of days.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "days", IsRequired = true)]
        [XmlAttribute("days")]
        public string Days { get; set; }

        internal override bool ValidateCondition(InternalState state)
        {
            // Accepts day names in any case and with surrounding spaces, and numeric values as
            // well; an unknown name throws. Days is split on every check.
            var dates = Days.Split('|').Select(c => (DayOfWeek)Enum.Parse(typeof(DayOfWeek), c.Trim(), true));
            var dayOfWeek = state.RegisterState.Sale.CreatedAt.DayOfWeek;

            return dates.Contains(dayOfWeek);
        }
    }
}
