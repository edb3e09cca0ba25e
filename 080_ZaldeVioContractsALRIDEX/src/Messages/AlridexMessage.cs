/*
 * Carries an ALRIDEX XML payload with its command id, a hint and a performance command id; the
 * constructor sets all four and each remains writable.
 */
using System.Xml.Linq;

namespace ZaldeVio.Contracts.ALRIDEX.Messages
{
    public class AlridexMessage
    {
        public AlridexMessage(XElement payload, string commandId, int hint, long performanceCommandId)
        {
            Payload = payload;
            CommandId = commandId;
            PerformanceCommandId = performanceCommandId;
            Hint = hint;
        }

        public XElement Payload { get; set; }

        public string CommandId { get; set; }

        public long PerformanceCommandId { get; set; }

        public int Hint { get; set; }
    }
}
