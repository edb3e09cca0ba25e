/*
 * Holds one column's settings as settable properties, plus a list of parameter messages.
 */
using System.Collections.Generic;

namespace Alridex.ORB.MediaScheduler
{
    public class ColumnMessage
    {
        /// <summary>
        /// Only code in this assembly can construct it; Parameters starts as an empty list rather
        /// than null.
        /// </summary>
        internal ColumnMessage()
        {
            Parameters = new List<ParameterMessage>();
        }

        public string Name { get; set; }
        public string AlternateName { get; set; }
        public int Index { get; set; }
        public string OrderStatus { get; set; }
        public bool DoubleColumn { get; set; }
        public List<ParameterMessage> Parameters { get; set; }
    }
}
