/*
 * Builds the framed packets sent to the client and splits received message text into ALRIDEX XML
 * documents. Every packet is a 7-character token, an 8-digit uppercase hex length, the payload and
 * a fixed footer, which is the layout the listener reads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using ZaldeVio.Contracts.ALRIDEX.Messages;
using ZaldeVio.Framework;

namespace ZaldeVio.Plugin.ALRIDEX.AlridexService
{
    public static class CommandProcessor
    {
        #region Private fields
        /// <summary>
        /// Built once at type load; it uses only constants, so the order of the static field
        /// initializers does not affect it.
        /// </summary>
        private static readonly string AckMessage = GeneratePacket(AnswerToken, "ACK");

        private static readonly XName CommandTag = "Command";
        private static readonly XName IdTag = "id";
        private static readonly XName PerformanceCommandIdTag = "performanceCommandID";
        private static readonly XName HintTag = "hint";

        private const string PacketFooter = "2XXXXXXX";
        private const string AnswerToken = "18E3410";
        private const string BumpBarToken = "4B32ACA";
        private const string SoftBumpBarToken = "8D64ZEH";
        private const string PerformanceToken = "0000002";
        #endregion
        #region Public properties / constants
        public const string MessageToken = "3173bfb";
        public const string KeepAliveToken = "0000001";
        #endregion
        #region Public methods
        public static IEnumerable<AlridexMessage> ResolveMessages(string alridexMessages)
        {
            int index = -1;
            // Finds each "<ALRIDEX" opening and the next "</ALRIDEX>" after it, parses that span
            // as XML and yields a message for each block with a Command child. Results come lazily
            // as the caller enumerates, so parse errors surface during enumeration.
            while ((index = alridexMessages.IndexOf("<ALRIDEX", index + 1, StringComparison.Ordinal)) >= 0)
            {
                var end = alridexMessages.IndexOf("</ALRIDEX>", index, StringComparison.Ordinal);
                // An unterminated block ends the scan, and any text after it is ignored.
                if (end < 0)
                {
                    break;
                }

                var len = end + "</ALRIDEX>".Length - index;
                var msg = alridexMessages.Substring(index, len);
                // The next search starts just past the start of the closing tag.
                index = end;

                var document = XElement.Parse(msg);
                var command = document.Element(CommandTag);
                if (command == null)
                {
                    continue;
                }

                // Missing attributes take the defaults passed here: an empty id, hint 0 and
                // performance id 0.
                var id = command.GetAttribute(IdTag, string.Empty);
                var hint = command.GetAttribute(HintTag, 0);
                var performanceCommandId = command.GetAttribute(PerformanceCommandIdTag, 0L);
                yield return new AlridexMessage(document, id, hint, performanceCommandId);
            }
        }

        public static string GenerateAckCommand()
        {
            return AckMessage;
        }

        public static string GenerateAnswerCommand(string payload)
        {
            return GeneratePacket(AnswerToken, payload);
        }

        public static string GenerateSoftBumpBarCommand(string payload)
        {
            return GeneratePacket(SoftBumpBarToken, payload);
        }

        public static string GenerateBumpBarCommand(string payload)
        {
            return GeneratePacket(BumpBarToken, payload);
        }

        public static string GeneratePerformanceCommand(string payload)
        {
            return GeneratePacket(PerformanceToken, payload);
        }
        #endregion
        #region Internal methods
        private static string GeneratePacket(string token, string payload = "")
        {
            // The length counts the whole packet: the token, the 8 length digits themselves, the
            // payload's UTF-8 bytes and the footer. Example: payload "ACK" gives 7 + 8 + 3 + 8 =
            // 26, written as "0000001A".
            var length = (token.Length + 8 + Encoding.UTF8.GetByteCount(payload) + PacketFooter.Length).ToString("X8");
            var builder = new StringBuilder();
            builder.Append(token);
            builder.Append(length);
            builder.Append(payload);
            builder.Append(PacketFooter);
            return builder.ToString();
        }
        #endregion
    }
}
