/*
 * Builds the byte frame for one event request to NewPOS: a token key, an 8-character size field,
 * the XML event element chosen by the constructor, and an 8-character CRC trailer. The
 * constructors only choose and format the XML body. GetBytes assembles the frame fresh on each
 * call, so the same instance can be serialized more than once. Replies use the same header and
 * trailer sizes, which EventResponseMessage strips off.
 */
using System;

namespace SYROTO.NewPOS.Communication
{
    internal sealed class EventQueryMessage
    {
        /// <summary>
        /// The 15 characters are the 7-character token key followed by the 8-character hex size
        /// field that GetBytes inserts after it.
        /// </summary>
        const int HEADER_SIZE = 15;
        const int CRC_SIZE = 8;
        string _eventQueryHeader = string.Empty;
        string _tcpTokenKey = string.Empty;

        const string DLG_RESPONSE = "<Event name=\"DLG_RESPONSE\" id=\"{0}\" value=\"{1}\"/>";

        const string EVENT_QUERY = "<Event name=\"QUERY_EVENT\"/>";
        const string SCREEN_CHANGE = "<Event name=\"SCREEN_CHANGE\"/>";

        /// <summary>
        /// Accepts only Query and ScreenChange; DialogResponse needs the overload that takes an id
        /// and a value.
        /// </summary>
        public EventQueryMessage(EventQueryType eventQueryType)
        {
            _tcpTokenKey = "284F2C0";
            switch (eventQueryType)
            {
                case EventQueryType.Query:
                    _eventQueryHeader = EVENT_QUERY;
                    break;

                case EventQueryType.ScreenChange:
                    _eventQueryHeader = SCREEN_CHANGE;
                    break;

                default:
                    throw new NotSupportedException(
                       "Event type '" + eventQueryType + "' is not supported.");
            }
        }




        /// <summary>
        /// Create event query message with id and value
        /// </summary>
        /// <param name="eventQueryType"></param>
        /// <param name="id"></param>
        /// <param name="value"></param>
        public EventQueryMessage(EventQueryType eventQueryType, string id, string value)
        {
            _tcpTokenKey = "284F2C0";
            switch (eventQueryType)
            {
                case EventQueryType.DialogResponse:
                    // id and value are XML-escaped, so quotes or angle brackets in them stay text.
                    _eventQueryHeader = string.Format(DLG_RESPONSE, System.Security.SecurityElement.Escape(id), System.Security.SecurityElement.Escape(value));
                    break;

                default:
                    throw new NotSupportedException(
                       "Event type '" + eventQueryType + "' is not supported.");
            }
        }




        private string TcpTokenKey
        {
            get { return _tcpTokenKey; }
        }

        private string EventQueryHeader
        {
            get { return _eventQueryHeader; }
        }

        public byte[] GetBytes()
        {
            var messageContent = new System.Text.StringBuilder();
            var objCRC32Readable = new CRC32();

            // Build message.
            int messageSize = HEADER_SIZE + CRC_SIZE;

            messageContent.Append(TcpTokenKey);
            messageContent.Append(EventQueryHeader);

            // The size field counts the whole frame in bytes. For the query event the XML is 27
            // bytes, so the size is 15 + 8 + 27 = 50. It is written as lowercase hex "32", padded
            // with trailing spaces to 8 characters.
            messageSize += System.Text.Encoding.UTF8.GetBytes(EventQueryHeader).Length;
            messageContent = messageContent.Insert(
                TcpTokenKey.Length, Convert.ToString(messageSize, 16).PadRight(8, char.Parse(" ")));


            // Calculate checksum CRC.
            messageSize = System.Text.Encoding.UTF8.GetBytes(
                messageContent.ToString()).Length + CRC_SIZE;
            var byteMessage = new byte[messageSize];

            Array.Copy(System.Text.Encoding.UTF8.GetBytes(messageContent.ToString()),
                0,
                byteMessage,
                0,
                System.Text.Encoding.UTF8.GetBytes(
                    messageContent.ToString()).Length);

            // GetCrc32 is given byteMessage.Length - CRC_SIZE, so the checksum covers the header
            // and body but not the still-zeroed trailer slot. The result is written into that slot
            // as 8 zero-padded hex characters.
            Array.Copy(System.Text.Encoding.UTF8.GetBytes(
                Convert.ToString(
                    objCRC32Readable.GetCrc32(
                        byteMessage,
                        byteMessage.Length - CRC_SIZE), 16).PadLeft(CRC_SIZE, '0')),
                0,
                byteMessage,
                messageSize - CRC_SIZE,
                CRC_SIZE);

            return byteMessage;
        }
    }
}
