/*
 * Matches a sale created within the From to To time window, parsing both strings as TimeSpan on
 * every check.
 */
namespace PromotionEngine.Core.Conditions
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "HourOfDay")]
    [DataContract(Name = "HourOfDay")]
    public class HourOfDayCondition : PromotionCondition
    {
        [XmlAttribute("from")]
        [DataMember(Name = "from", IsRequired = true)]
        public string From { get; set; }

        [XmlAttribute("to")]
        [DataMember(Name = "to", IsRequired = true)]
        public string To { get; set; }

        internal override bool ValidateCondition(InternalState state)
        {
            TimeSpan fromTimeSpan = TimeSpan.Parse(this.From);
            TimeSpan toTimeSpan = TimeSpan.Parse(this.To);

            TimeSpan currentTimeSpan = state.RegisterState.Sale.CreatedAt.TimeOfDay;

            // Both ends are inclusive; when To is earlier than From the window wraps midnight, so
            // From 22:00 and To 02:00 match 23:30 and 01:00 but not 12:00.
            return fromTimeSpan <= currentTimeSpan && currentTimeSpan <= toTimeSpan ||
                   toTimeSpan < fromTimeSpan && (fromTimeSpan <= currentTimeSpan || currentTimeSpan <= toTimeSpan);
        }
    }
}
