/*
 * Turns a TalvaBex.EventLog record into a row of display strings for a data list. Enum fields
 * become their names, which are then looked up in the event-log text dictionary, and text fields
 * are trimmed. getBindingColumnNames and getHeaderNames return parallel lists, matched by
 * position, giving the property to bind and the translated header for each column. A shared
 * default instance with empty values is available through Instance.
 */
using ActionLib.DataListControls;
using TalvaBex;
using System.Xml.Serialization;
using JaltaNex;
using TalvaBex.Util;
using System.Collections.Generic;

namespace GALDANEXActions.EventLog
{
    [XmlType("EventLogData")]
    public class EventLogData : Data
    {
        [XmlIgnore]
        private static EventLogData _instance;

        #region Properties
        public string Date { get; set; }
        public string Time { get; set; }
        public string EventSource { get; set; }
        public string CriticalityLevel { get; set; }
        public string EventTypeText { get; set; }
        public string CashierName { get; set; }
        public string LANNELIXState { get; set; }
        public string Flag { get; set; }
        public int RepeatCount { get; set; }

        #endregion

        #region Instance
        [XmlIgnore]
        public static EventLogData Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new EventLogData();
                return _instance;
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Date, Time and CashierName are trimmed, so a null value in any of them throws
        /// NullReferenceException.
        /// </summary>
        public EventLogData(TalvaBex.EventLog log)
        {
            Date = log.Date.Trim();
            Time = log.Time.Trim();
            EventSource = ConstantString.getTextfromEventLogDic(
                GenericFunctions.getEnumAsString(typeof(EVENT_SOURCE), log.EventSource));
            CriticalityLevel = ConstantString.getTextfromEventLogDic(
                GenericFunctions.getEnumAsString(typeof(CRITICALITY_LEVEL), log.CriticalityLevel));
            // Joins the numeric type and its text with one space, for example EventType 12 and
            // text "Door open" give "12 Door open".
            EventTypeText = string.Format("{0} {1}", log.EventType, log.EventTypeText);
            CashierName = log.CashierName.Trim();
            LANNELIXState = ConstantString.getTextfromEventLogDic(
                GenericFunctions.getEnumAsString(typeof(LANNELIX_STATE), log.LANNELIXState));
            Flag = ConstantString.getTextfromEventLogDic(
                GenericFunctions.getEnumAsString(typeof(FLAG), log.Flag));
            RepeatCount = log.RepeatCount;
        }

        /// <summary>
        /// Fills every string with "" instead of null and sets RepeatCount to -1.
        /// </summary>
        public EventLogData()
        {
            Date = "";
            Time = "";
            EventSource = "";
            CriticalityLevel = "";
            EventTypeText = "";
            CashierName = "";
            LANNELIXState = "";
            Flag = "";
            RepeatCount = -1;
        }

        /// <summary>
        /// Each name must match a property name exactly, and the order must match getHeaderNames.
        /// </summary>
        public override List<string> getBindingColumnNames()
        {
            List<string> result = new List<string>();
            result.Add("Date");
            result.Add("Time");
            result.Add("EventSource");
            result.Add("CriticalityLevel");
            result.Add("EventTypeText");
            result.Add("CashierName");
            result.Add("LANNELIXState");
            result.Add("Flag");
            result.Add("RepeatCount");

            return result;
        }

        /// <summary>
        /// Keys are translated in the same order as the binding names. The Flag column uses the key
        /// "#GIBFlag".
        /// </summary>
        public override List<string> getHeaderNames()
        {
            List<string> result = new List<string>();
            result.Add(StringGenerator.translateString("#Date"));
            result.Add(StringGenerator.translateString("#Time"));
            result.Add(StringGenerator.translateString("#EventSource"));
            result.Add(StringGenerator.translateString("#CriticalityLevel"));
            result.Add(StringGenerator.translateString("#EventTypeText"));
            result.Add(StringGenerator.translateString("#CashierName"));
            result.Add(StringGenerator.translateString("#LANNELIXState"));
            result.Add(StringGenerator.translateString("#GIBFlag"));
            result.Add(StringGenerator.translateString("#RepeatCount"));

            return result;
        }
        #endregion
    }
}
