/*
 * Gathers a name and one day-part object per weekday, Monday through Sunday, each its own
 * interface type with start and end strings. No constructor exists, so every weekday property is
 * null until assigned, and readers must check each day for null.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_DayParts : ITRX_DayParts
    {
        public string name { get; set; }
        public IDayPartMonday dayPartMonday { get; set; }
        public IDayPartTuesday dayPartTuesday { get; set; }
        public IDayPartWednesday dayPartWednesday { get; set; }
        public IDayPartThursday dayPartThursday { get; set; }
        public IDayPartFriday dayPartFriday { get; set; }
        public IDayPartSaturday dayPartSaturday { get; set; }
        public IDayPartSunday dayPartSunday { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
