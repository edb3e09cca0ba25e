/*
 * Carries one message cut from a socket buffer by CommandProcessor.ProcessCommand: its token and
 * raw XML payload, then the parsed document, command type and order lists that ParseXML and
 * ParseCommandHome fill in.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Alridex.Messages.ORB;

namespace Alridex.Utils
{

    public class CommandMessage
    {
        public XDocument doc;
        public MessageType Type;
        public string Token
        {
            get { return _token; }
            set
            {
                _token = value;
                // Case-sensitive match; only the keepalive token changes Type here, and other
                // tokens leave Type to ParseXML.
                if (_token.Equals(CommandProcessor.SCK_TOKEN_KEEPALIVE))
                {
                    Type = MessageType.KEEPALIVE;
                }
            }
        }
        public IEnumerable<ORBMessage> OrderReadyMessages;
        public IEnumerable<ORBMessage> OrderServedMessages;
        // The held orders with their amounts and items, and the monitor alias (ALRIDEXInfo/QUE),
        // for the customer monitor.
        public List<AlridexMessage> OrderHeld;
        public string assemblyMonitorIdentifier;
        public string Payload;
        private string _token;
        public string strType = "";
    }
}
