/*
 * Parses a reply frame from NewPOS. It checks that the reply starts with the token key, ignoring
 * case, then removes the 15-character header and the 8-character trailer so that Content holds
 * only the body. An empty reply leaves Content empty. A non-empty reply shorter than 23 characters
 * makes Remove throw ArgumentOutOfRangeException.
 */
using System;

namespace SYROTO.NewPOS.Communication
{
    internal sealed class EventResponseMessage
    {
        const int HEADER_SIZE = 15;
        const int CRC_SIZE = 8;
        string _messageContent = string.Empty;

        public EventResponseMessage(string message)
        {
            if (message.Length > 0)
            {
                _messageContent = message;
                if (!_messageContent.StartsWith("284F2C0".ToLowerInvariant(), true, null))
                {
                    throw new Exception("Invalid token key!");
                }

                _messageContent = _messageContent.Remove(0, EventResponseMessage.HEADER_SIZE);
                _messageContent = _messageContent.Remove(_messageContent.Length - CRC_SIZE, CRC_SIZE);
            }
        }

        public string Content
        {
            get { return _messageContent; }
        }
    }
}
