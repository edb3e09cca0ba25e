/*
 * Splits a received socket buffer into messages and turns INIT, HOME and REFRESH commands into
 * CommandMessage objects. Each message is a seven-character token followed by an
 * <ALRIDEX>…</ALRIDEX> XML payload. ProcessCommand finds the payloads, ParseXML reads the Command
 * id, and ParseCommandHome maps the order elements into ORB messages through ToOrbMessage,
 * GetDisplayOrderNumber and GetOrderStatus, using the register mapping and digit count from the
 * shared settings. The static Generate methods build outgoing packets in the same layout that
 * Listener.GetData expects: token, eight hex digits of length, payload and trailer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Alridex.Messages.ORB;
using taldero.Module;

namespace Alridex.Utils
{
    public class CommandProcessor
    {
        /// <summary>
        /// Each token is seven characters, the width ProcessCommand cuts from the buffer.
        /// CommandMessage.Token compares against the keepalive token, and the Generate methods
        /// prepend these tokens to outgoing packets.
        /// </summary>
        public static readonly String SCK_TOKEN_MESSAGE = "3173bfb";
        public static readonly String SCK_TOKEN_ANSWER = "18E3410";
        public static readonly String SCK_TOKEN_BUMPBAR = "4B32ACA";
        public static readonly String SCK_TOKEN_COMMAND = "3173BDE";
        public static readonly String SCK_TOKEN_KEEPALIVE = "0000001";
        public static readonly String SCK_TOKEN_SOFTBUMPBAR = "8D64ZEH";
        /// <summary>
        /// Read on every conversion for OrderIDDigits and RegisterMappingRules, so settings changed
        /// after construction affect later messages.
        /// </summary>
        private AlridexSettings _baseSettings;

        public CommandProcessor(AlridexSettings baseSettings)
        {
            _baseSettings = baseSettings;
        }

        /// <summary>
        /// Bit flags tested with AND in GetOrderStatus; one status value may carry several at once.
        /// </summary>
        protected static readonly int PROD_STATUS_UNDO = 0x00020000;
        protected static readonly int PROD_STATUS_DELIVERED = 0x00100000; // Delivered to customer
        protected static readonly int SALE_STATUS_IN_PROGRESS = 0x00000001; // 0000_0001
        protected static readonly int SALE_STATUS_ON_TOTAL = 0x00000002; // 0000_0010
        protected static readonly int SALE_STATUS_RECALLED = 0x00000010; // 0001_0000
        protected static readonly int SALE_STATUS_STORED = 0x00000040; // 0100_0000
        protected static readonly int SALE_STATUS_PAID = 0x00000080; // 1000_0000
        protected static readonly int PROD_STATUS_SERVED = 0x00000400;
        protected static readonly int SALE_STATUS_CURRENT_SALE_VOIDED = 0x00000800;
        protected static readonly int SALE_STATUS_LAST_SALE_VOIDED = 0x00001000;
        protected static readonly int PROD_STATUS_VOIDED = 0x00400000;
        private readonly talderoModule _log = new talderoModule(talderoModule.ModuleCode.Alridex);

        /// <summary>
        /// Process the data command received and validate the information to show
        /// </summary>
        /// <param name="data">Buffer received on the socket</param>
        /// <returns>List of CommandMessage</returns>
        public List<CommandMessage> ProcessCommand(string data)
        {
            var commands = new List<CommandMessage>();
            try
            {
                // Fifteen characters cover the token and the eight-digit hex length that come
                // before the payload; a null or shorter buffer yields an empty list.
                if (data != null && data.Length >= 15)
                {
                    var posALRIDEX = 0;
                    // In a framed packet "<ALRIDEX" sits at index 15, so tokenPos below is 0 and
                    // the token is the packet's first seven characters.
                    while ((posALRIDEX = data.IndexOf("<ALRIDEX", posALRIDEX, StringComparison.OrdinalIgnoreCase)) >= 0)
                    {
                        var posLastALRIDEX = data.IndexOf("</ALRIDEX>", posALRIDEX, StringComparison.OrdinalIgnoreCase);
                        if (posLastALRIDEX >= 0)
                        {
                            // The token sits fifteen characters before "<ALRIDEX"; a payload starting
                            // earlier than that gets an empty token.
                            var tokenPos = posALRIDEX - 15;
                            var length = posLastALRIDEX + "</ALRIDEX>".Length - posALRIDEX;
                            var newMessage = new CommandMessage
                            {
                                Token = tokenPos >= 0 ? data.Substring(tokenPos, 7) : "",
                                Payload = data.Substring(posALRIDEX, length)
                            };
                            // The search resumes at the closing tag, so each later "<ALRIDEX" starts a
                            // new message and a payload can never hold two of them.
                            posALRIDEX = posLastALRIDEX;
                            // The message is added whether or not parsing succeeds, so a failed
                            // parse leaves doc, strType or the order lists unset.
                            ParseXML(newMessage);
                            commands.Add(newMessage);
                        }
                        else
                        {
                            // Messages found before the unterminated one are kept; if there were
                            // none, the fallback below still builds a token-only message.
                            _log.Warn("Invalid message payload: " + data);
                            break;
                        }
                    }

                    if (commands.Count == 0)
                    {
                        // No complete payload was found, as with a keepalive packet, so one
                        // message holds just the first seven characters, and its Token setter may
                        // mark it KEEPALIVE.
                        commands.Add(new CommandMessage
                        {
                            Token = data.Substring(0, 7)
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception the messages collected so far are still returned.
                _log.Error("Exception found: " + ex.Message);
            }

            return commands;
        }

        /// <summary>
        /// Parse the XML payload to get the relevant data
        /// </summary>
        /// <param name="msg">CommandMessage to analize</param>
        /// <returns>True if has been parsed successfully</returns>
        private bool ParseXML(CommandMessage msg)
        {
            // Only INIT, HOME and REFRESH set Type and can return true; any other id is stored in
            // strType and the method returns false.
            var result = false;
            try
            {
                msg.doc = XDocument.Parse(msg.Payload);

                var xCommand = msg.doc.XPathSelectElement("./ALRIDEX/Command");
                var id = "";
                // A missing Command element makes xCommand null and throws here; the catch logs it
                // and returns false.
                foreach (var attribute in xCommand.Attributes())
                {
                    if (attribute.Name == "id")
                    {
                        id = attribute.Value;
                        break;
                    }
                }

                msg.strType = id;
                if (id == "INIT")
                {
                    // Check: if current command type is INIT (no need to filter)
                    msg.Type = MessageType.INIT;
                    // INIT carries no orders, so both order lists are cleared.
                    msg.OrderReadyMessages = null;
                    msg.OrderServedMessages = null;
                    result = true;
                }
                else if (id == "HOME")
                {
                    // Check: the message is the command to show the orders
                    msg.Type = MessageType.HOME;
                    result = ParseCommandHome(msg.doc, msg);
                }
                else if (id == "REFRESH")
                {
                    // Check: the message is the command to show the orders
                    msg.Type = MessageType.REFRESH;
                    // REFRESH is parsed exactly like HOME; only Type differs.
                    result = ParseCommandHome(msg.doc, msg);
                }
            }
            catch (Exception ex)
            {
                _log.Error("Exception found: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Returns the value of the first rule whose key equals str ignoring case, else str
        /// unchanged; with "1,100|2,200" in RegisterMapping, "2" becomes "200" and "7" stays "7".
        /// </summary>
        private string ApplyRegisterMapping(string str)
        {
            var mapping = _baseSettings.RegisterMappingRules
                .Where(v => v.Key.Equals(str, StringComparison.OrdinalIgnoreCase))
                .Select(v => v.Value).FirstOrDefault();
            return mapping ?? str;
        }
        /// <summary>
        /// Generate the order number based on the home delivery id or on the register and major number
        /// </summary>
        /// <param name="xOrder">Order element</param>
        /// <returns>Order number to display</returns>
        private string GetDisplayOrderNumber(XElement xOrder)
        {
            // A non-blank homeDeliveryOrderId takes precedence and is returned trimmed, with no
            // padding or register mapping.
            var homeOrderIdAttr = xOrder.Attribute("homeDeliveryOrderId");
            var homeDeliveryOrderId = homeOrderIdAttr != null ? homeOrderIdAttr.Value.Trim() : null;
            if (!string.IsNullOrEmpty(homeDeliveryOrderId))
            {
                return homeDeliveryOrderId;
            }

            var majorAttr = xOrder.Attribute("major");
            var major = majorAttr != null ? majorAttr.Value : "0";
            // major is cut or zero-padded to exactly OrderIDDigits characters: with 2 digits, "7"
            // gives "07" and "1234" gives "34".
            major = major.Length < _baseSettings.OrderIDDigits
                ? major.PadLeft(_baseSettings.OrderIDDigits, '0')
                : major.Substring(major.Length - _baseSettings.OrderIDDigits, _baseSettings.OrderIDDigits);

            var registerIdAttr = xOrder.Attribute("registerId");
            // Leading zeros and spaces are removed before mapping, so "003" looks up key "3"; with
            // rule "3,300" and major "34" the result is "30034", and without a rule it is "334".
            var registerId = (registerIdAttr != null ? registerIdAttr.Value : "0").TrimStart('0', ' ');

            return ApplyRegisterMapping(registerId) + major;
        }

        private ORBMessage ToOrbMessage(XElement xElement, string assemblyMonitorIdentifier)
        {
            // attr is reused by each initializer, which assigns it and tests it in the same
            // expression.
            XAttribute attr;
            var orbMessage = new ORBMessage
            {
                DisplayOrderNumber = GetDisplayOrderNumber(xElement),
                OrderState = GetOrderStatus((attr = xElement.Attribute("prodStatus")) == null ? "0" : attr.Value,
                    (attr = xElement.Attribute("trackStatus")) != null ? attr.Value : "0"),
                AssemblyMonitorIdentifier = assemblyMonitorIdentifier,
                PickUpReady = true,
                OrderKey = (attr = xElement.Attribute("key")) != null ? attr.Value : "",
                ServedTime = (attr = xElement.Attribute("servedTime")) != null ? attr.Value : "",
                AutoBumped = (attr = xElement.Attribute("autoBumped")) != null ? attr.Value : "",
                DisplayOnOrb = (attr = xElement.Attribute("isDisplayOnOrb")) != null ? attr.Value : "true",
                TableServiceMode = (attr = xElement.Attribute("tableServiceMode")) != null ? attr.Value : "",
                SaleType = (attr = xElement.Attribute("nSaleType")) != null ? int.Parse(attr.Value) : -1,
                IsDeliveryEarly = (attr = xElement.Attribute("isDeliveryEarly")) != null && bool.Parse(attr.Value),
                IsLanrarelOrder = (attr = xElement.Attribute("isLanrarelOrder")) != null && bool.Parse(attr.Value)
            };

            return orbMessage;
        }

        /// <summary>
        /// Returns "" for a missing attribute, so the message fields built from it are never null.
        /// </summary>
        private static string AttributeValue(XElement xElement, string name)
        {
            var attr = xElement.Attribute(name);
            return attr != null ? attr.Value : "";
        }

        /// <summary>
        /// Builds the detailed view of a held order; Items takes only the direct Item children of
        /// the order element.
        /// </summary>
        private AlridexMessage ToAlridexMessage(XElement xOrder)
        {
            return new AlridexMessage
            {
                TotalAmount = AttributeValue(xOrder, "totalAmount"),
                TotalTax = AttributeValue(xOrder, "totalTax"),
                Total = AttributeValue(xOrder, "total"),
                Items = xOrder.Elements("Item").Select(xItem => new AlridexMessageItem
                {
                    Qty = AttributeValue(xItem, "qty"),
                    Name = AttributeValue(xItem, "name"),
                    Level = AttributeValue(xItem, "level"),
                    // Modifier lines carry type "Grill" and their kind (ADD, NO, ...) in grillType.
                    IsGrill = AttributeValue(xItem, "type") == "Grill",
                    GrillType = AttributeValue(xItem, "grillType")
                }).ToList()
            };
        }

        /// <summary>
        /// Parse the HOME command and extract the orders to show in the monitor
        /// </summary>
        /// <param name="node">Document holding the command</param>
        /// <param name="cmd">CommandMessage object</param>
        /// <returns>True if has been parsed successfully</returns>
        private bool ParseCommandHome(XNode node, CommandMessage cmd)
        {
            // The try covers only building the queries. The ORB conversions below are deferred
            // Selects, so ToOrbMessage runs, and can throw, each time a caller enumerates those
            // sequences.
            try
            {
                // Stays null when the ALRIDEXInfo/QUE element is absent, and becomes empty when it
                // exists without an alias.
                string assemblyMonitorIdentifier = null;
                var xQueAlias = node.XPathSelectElement("./ALRIDEX/ALRIDEXInfo/QUE");
                if (xQueAlias != null)
                {
                    XAttribute attr = null;
                    assemblyMonitorIdentifier = (attr = xQueAlias.Attribute("alias")) != null ? attr.Value : "";
                }
                cmd.assemblyMonitorIdentifier = assemblyMonitorIdentifier;

                var updateOrdersXNode = node.XPathSelectElement("./ALRIDEX/Orders/UnservedOrders");
                if (updateOrdersXNode != null)
                {
                    cmd.OrderReadyMessages = updateOrdersXNode.Elements("Order").Select(o =>
                        ToOrbMessage(o, assemblyMonitorIdentifier)
                    );
                }


                // Held orders appear twice: as ORB messages appended after the unserved ones in
                // OrderReadyMessages, and as AlridexMessage details in OrderHeld.
                var heldOrdersXNode = node.XPathSelectElement("./ALRIDEX/Orders/HeldOrders");
                if (heldOrdersXNode != null)
                {
                    var heldOrders = heldOrdersXNode.Elements("Order").Select(o =>
                        ToOrbMessage(o, assemblyMonitorIdentifier)
                    );
                    // ToList converts the held orders at once, unlike the deferred ORB sequences.
                    cmd.OrderHeld = heldOrdersXNode.Elements("Order").Select(ToAlridexMessage).ToList();
                    cmd.OrderReadyMessages = cmd.OrderReadyMessages != null
                        ? cmd.OrderReadyMessages.Concat(heldOrders)
                        : heldOrders;
                }

                // A missing ServedOrders section leaves OrderServedMessages unchanged.
                var servedOrdersXNode = node.XPathSelectElement("./ALRIDEX/Orders/ServedOrders");
                if (servedOrdersXNode != null)
                {
                    cmd.OrderServedMessages = servedOrdersXNode.Elements("Order").Select(o =>
                        ToOrbMessage(o, assemblyMonitorIdentifier)
                    );
                }

                // Missing sections are not errors; only an exception makes this return false.
                return true;
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns null when no rule matches, for example when both statuses are "0".
        /// </summary>
        private string GetOrderStatus(string prodStatus, string trackStatus)
        {
            // prodStatus decides unless it is "0" or "512", in which case trackStatus is used; the
            // void checks below always read trackStatus.
            var status = prodStatus != "0" && prodStatus != "512" ? prodStatus : trackStatus;
            var intStatus = int.Parse(status);

            string orderDisplayStatus = null;

            var trackStatusInt = int.Parse(trackStatus);
            // Void flags in trackStatus are checked first and return at once, whatever the other
            // bits are.
            if ((trackStatusInt & SALE_STATUS_CURRENT_SALE_VOIDED) > 0) return "11";
            if ((trackStatusInt & SALE_STATUS_LAST_SALE_VOIDED) > 0) return "12";
            if ((trackStatusInt & PROD_STATUS_VOIDED) > 0) return "22";

            // A delivered order shows "4" only when the undo flag is also set, and null otherwise.
            if ((intStatus & PROD_STATUS_DELIVERED) > 0)
            {
                return (intStatus & PROD_STATUS_UNDO) > 0 ? "4" : null;
            }

            // Later checks override earlier ones, so the precedence is served, then
            // stored-not-recalled, paid, on-total and in-progress. Example: prodStatus "0" and
            // trackStatus "129" (0x81) have no void or delivered bit; bit 0x01 sets "1", bit 0x80
            // then sets "5", nothing later matches, and the result is "5".
            if ((intStatus & SALE_STATUS_IN_PROGRESS) > 0)
                orderDisplayStatus = "1";
            if ((intStatus & SALE_STATUS_ON_TOTAL) > 0)
                orderDisplayStatus = "2";
            if ((intStatus & SALE_STATUS_PAID) > 0)
                orderDisplayStatus = "5";

            // A stored sale counts only while its recalled flag is clear.
            if ((intStatus & SALE_STATUS_STORED) > 0 && (intStatus & SALE_STATUS_RECALLED) == 0)
                orderDisplayStatus = "3";
            if ((intStatus & PROD_STATUS_SERVED) > 0)
                orderDisplayStatus = "6";

            return orderDisplayStatus;
        }

        /// <summary>
        /// Each Generate method frames its argument with one token through GenerateResponsePacket.
        /// </summary>
        public static string GenerateAckCommand(string response)
        {
            return GenerateResponsePacket(SCK_TOKEN_ANSWER, response);
        }

        public static string GenerateKeyCommand(string command)
        {
            return GenerateResponsePacket(SCK_TOKEN_BUMPBAR, command);
        }

        public static string GenerateMessageCommand(string command)
        {
            return GenerateResponsePacket(SCK_TOKEN_MESSAGE, command);
        }

        public static string GenerateKeepAliveCommand(string command)
        {
            return GenerateResponsePacket(SCK_TOKEN_KEEPALIVE, command);
        }

        public static string GenerateSoftBumpbarCommand(string command)
        {
            return GenerateResponsePacket(SCK_TOKEN_SOFTBUMPBAR, command);
        }

        /// <summary>
        /// Generate the packet to be send back as response
        /// </summary>
        /// <param name="token">Token to be used</param>
        /// <param name="payload">Payload to send</param>
        /// <returns>Data packet to send</returns>
        private static string GenerateResponsePacket(string token, string payload)
        {
            // The packet starts as the seven-character token.
            var packet = token;

            const string CURRENT_SIZE_MARKER = "2XXXXXXX";
            // The length counts the UTF-8 bytes of the whole packet: 7 token chars, the 8 digit
            // length, the payload and the 8 char trailer. A 20 byte payload gives 43, "0000002B".
            var packetLength = packet.Length + 8 + System.Text.Encoding.UTF8.GetByteCount(payload) + CURRENT_SIZE_MARKER.Length;

            // Eight upper-case, zero-padded hex digits, the width Listener.GetMessageSize reads
            // from characters 7 to 14.
            var length = packetLength.ToString("X8");
            packet += length;
            packet += payload;
            packet += CURRENT_SIZE_MARKER;
            return packet;
        }

    }
}
