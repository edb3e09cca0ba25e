/*
 * Turns each XML message raised by the TLD interface into a bus message and hands it to the Hydra
 * interface for publishing. The constructor attaches the arrival handler. The handler parses the
 * string into a TLD root, its Node child and that node's Event child, then reads the event's Type
 * attribute. When the integer mode given at construction is above zero, every event goes through
 * one generic parser that carries the raw child XML. Otherwise a switch on Type picks a typed
 * parser that copies RegId, Time and the event's own attributes or child elements into a message
 * object. Each parser catches its own exceptions, logs them and returns false, and the handler
 * logs a success line only when a parser reports true.
 */
using System;
using System.Linq;
using System.Xml.XPath;
using System.Xml.Linq;

using log4net;

using NServiceBus;

using BribeRix.Hydra.STLD.Messages.v1000;
using BribeRix.Hydra.STLD.Messages.v1100;
using BribeRix.Hydra.STLD.Messages.v1200;
using BribeRix.Hydra.STLD.Messages.v2000;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    /// <summary>
    /// Holds no per-message state. The three fields are set once in the constructor, and every
    /// handler call builds fresh TLD, Node and message objects, so one message never carries data
    /// from another.
    /// </summary>
    public class TLDPublisher
    {
        /// <summary>
        /// Target of every PublishMessage call. Its Boolean result becomes the parser's return
        /// value and decides whether the handler logs a success line.
        /// </summary>
        HydraInterface mHydraInterface;
        /// <summary>
        /// Source of the raw messages. Inside this class it is only used to attach the arrival
        /// handler in the constructor.
        /// </summary>
        TLDInterface mTLDInterface;
        /// <summary>
        /// Mode switch read for every message. Any value above zero sends events to the generic
        /// parser, while 0 or any negative value uses the type-specific parsers. For example, with
        /// 1 a TRX_Sale event is published as a TLDEvent; with 0 it is published as a TRX_Sale
        /// message.
        /// </summary>
        Int32 mMsgEvtXml;
        // Constructor
        public TLDPublisher(HydraInterface hydraInterface, TLDInterface tldInterface, Int32 msgEvtXml)
        {
            this.mHydraInterface = hydraInterface;
            this.mTLDInterface = tldInterface;
            this.mMsgEvtXml = msgEvtXml;
            // The fields are assigned before this subscription, so a message arriving right after
            // it finds all three set. From here on, messages reach the handler without any further
            // call.
            this.mTLDInterface.TLDMessageArrived += new TLDMessageArrivedDelegate(TLDInterface_TLDMessageArrived);
        }

        //Event Handlers
        private void TLDInterface_TLDMessageArrived(Object sender, TLDMessageEventArgs e)
        {
            // Failures in the envelope or in dispatch land in the catch below. A bad message is
            // then logged and dropped instead of propagating back into the code that raised the
            // event.
            try
            {
                // XElement.Parse throws XmlException on malformed or empty text, which the catch
                // logs. The whole root element is handed to TLD, not only its attributes.
                XElement tldXml = XElement.Parse(e.Message.Message);
                TLD tld = new TLD(tldXml);
                // Element returns only the first child named Node. If there is none, nodeXml is
                // null and processing throws, at the latest when Element is called on it, so the
                // message is dropped.
                XElement nodeXml = tldXml.Element("Node");
                Node node = new Node(nodeXml);
                // A missing Event element likewise leaves eventXml null, and the Attribute read
                // below throws.
                XElement eventXml = nodeXml.Element("Event");
                Boolean publish = false;
                // Casting a missing attribute to String gives null rather than an exception. In
                // typed mode a null type matches no case, so nothing is published.
                String type = (String)eventXml.Attribute("Type");
                if (mMsgEvtXml > 0)
                {
                    // tld and node are passed by reference, but the parsers only read them into
                    // the message, so both paths publish the same objects built above.
                    publish = ParseTldEvt(type, eventXml, ref tld, ref node);
                }
                else
                {
                    publish = ParseEvt(type, eventXml, ref tld, ref node);
                }

                // false comes back in two cases: a parser caught an exception, or, in typed mode,
                // Type matched no case. Neither is logged here; parser failures were already
                // logged inside the parser.
                if (publish)
                {
                    LoggerUtil.LogMessage(LogLevel.Info, String.Format("Message published: {0}", type));
                }
            }
            catch (Exception ex)
            {
                // Reached for failures no parser caught itself, such as malformed XML or a missing
                // Node or Event element, before any message is built.
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TLD New Message event handler", this), ex);
            }
        }

        /// <summary>
        /// Maps the Event's Type string to its typed parser by exact, case-sensitive match. Each
        /// parser then looks up a child element of eventXml with the same literal name, so the Type
        /// value and the child's name must agree. There is no default branch, so an unknown or null
        /// type leaves published false without any log line. Example: Type "TRX_Sale" calls
        /// ParseTRX_Sale, which reads eventXml's TRX_Sale child, while "trx_sale" matches nothing
        /// and returns false.
        /// </summary>
        private Boolean ParseEvt(String type, XElement eventXml, ref TLD tld, ref Node node)
        {
            Boolean published = false;

            switch (type)
            {
                case "Ev_POSShutDown":
                    published = ParseEv_POSShutDown(eventXml, ref tld, ref node);
                    break;
                case "Ev_SetCOD":
                    published = ParseEv_SetCOD(eventXml, ref tld, ref node);
                    break;
                case "TRX_DayOpen":
                    published = ParseTRX_DayOpen(eventXml, ref tld, ref node);
                    break;
                case "TRX_DayClose":
                    published = ParseTRX_DayClose(eventXml, ref tld, ref node);
                    break;
                case "TRX_GetAuthorization":
                    published = ParseTRX_GetAuthorization(eventXml, ref tld, ref node);
                    break;
                case "TRX_SetWorkingMode":
                    published = ParseTRX_SetWorkingMode(eventXml, ref tld, ref node);
                    break;
                case "TRX_LogToggleRunnerBox":
                    published = ParseTRX_LogToggleRunnerBox(eventXml, ref tld, ref node);
                    break;
                case "TRX_InitGTotal":
                    published = ParseTRX_InitGTotal(eventXml, ref tld, ref node);
                    break;
                case "TRX_SetSMState":
                    published = ParseTRX_SetSMState(eventXml, ref tld, ref node);
                    break;
                case "TRX_UnaDrawerOpening":
                    published = ParseTRX_UnaDrawerOpening(eventXml, ref tld, ref node);
                    break;
                case "TRX_RegTransfer":
                    published = ParseTRX_RegTransfer(eventXml, ref tld, ref node);
                    break;
                case "Ev_CancelSpecialTrx":
                    published = ParseEv_CancelSpecialTrx(eventXml, ref tld, ref node);
                    break;
                case "TRX_SetPOD":
                    published = ParseTRX_SetPOD(eventXml, ref tld, ref node);
                    break;
                case "TRX_OperLogin":
                    published = ParseTRX_OperLogin(eventXml, ref tld, ref node);
                    break;
                case "TRX_OperLogout":
                    published = ParseTRX_OperLogout(eventXml, ref tld, ref node);
                    break;
                case "TRX_BaseConfig":
                    published = ParseTRX_BaseConfig(eventXml, ref tld, ref node);
                    break;
                case "TRX_SvdItem":
                    published = ParseTRX_SvdItem(eventXml, ref tld, ref node);
                    break;
                case "TRX_SkipCar":
                    published = ParseTRX_SkipCar(eventXml, ref tld, ref node);
                    break;
                case "Ev_Custom":
                    published = ParseEv_Custom(eventXml, ref tld, ref node);
                    break;
                case "Ev_TLOGErased":
                    published = ParseEv_TLOGErased(eventXml, ref tld, ref node);
                    break;
                case "Ev_TLOGRecoveredFromWay":
                    published = ParseEv_TLOGRecoveredFromWay(eventXml, ref tld, ref node);
                    break;
                case "TRX_FPChangePosDateTime":
                    published = ParseTRX_FPChangePosDateTime(eventXml, ref tld, ref node);
                    break;
                case "TRX_AdjustGTotal":
                    published = ParseTRX_AdjustGTotal(eventXml, ref tld, ref node);
                    break;
                case "TRX_AdjustVoidAmount":
                    published = ParseTRX_AdjustVoidAmount(eventXml, ref tld, ref node);
                    break;
                case "TRX_FPReadFiscalValues":
                    published = ParseTRX_FPReadFiscalValues(eventXml, ref tld, ref node);
                    break;
                case "TRX_OrderNotRecalled":
                    published = ParseTRX_OrderNotRecalled(eventXml, ref tld, ref node);
                    break;
                // The cases from TRX_Waste through TRX_Sale all dispatch to parsers that build an
                // Order from the event's Order child together with a POD attribute.
                case "TRX_Waste":
                    published = ParseTRX_Waste(eventXml, ref tld, ref node);
                    break;
                case "TRX_Refund":
                    published = ParseTRX_Refund(eventXml, ref tld, ref node);
                    break;
                case "TRX_Overring":
                    published = ParseTRX_Overring(eventXml, ref tld, ref node);
                    break;
                case "TRX_Cashout":
                    published = ParseTRX_Cashout(eventXml, ref tld, ref node);
                    break;
                case "TRX_Sale":
                    published = ParseTRX_Sale(eventXml, ref tld, ref node);
                    break;
                case "Ev_DrawerClose":
                    published = ParseEv_DrawerClose(eventXml, ref tld, ref node);
                    break;
                case "TRX_UpdateCustomCounter":
                    published = ParseTRX_UpdateCustomCounter(eventXml, ref tld, ref node);
                    break;
                case "TRX_RefundByAmount":
                    published = ParseTRX_RefundByAmount(eventXml, ref tld, ref node);
                    break;
                case "TRX_EnableDevice":
                    published = ParseTRX_EnableDevice(eventXml, ref tld, ref node);
                    break;
                case "TRX_DisableDevice":
                    published = ParseTRX_DisableDevice(eventXml, ref tld, ref node);
                    break;
                // The tab cases from here to TRX_TabCancelAdjustment mostly copy tabNumber and
                // related attributes as strings, so no numeric check is made on them in this
                // class.
                case "TRX_HoldTabNumber":
                    published = ParseTRX_HoldTabNumber(eventXml, ref tld, ref node);
                    break;
                case "TRX_ReleaseTabNumber":
                    published = ParseTRX_ReleaseTabNumber(eventXml, ref tld, ref node);
                    break;
                case "TRX_CreateTab":
                    published = ParseTRX_CreateTab(eventXml, ref tld, ref node);
                    break;
                case "TRX_TabSaleStart":
                    published = ParseTRX_TabSaleStart(eventXml, ref tld, ref node);
                    break;
                case "TRX_TabSaleAddWave":
                    published = ParseTRX_TabSaleAddWave(eventXml, ref tld, ref node);
                    break;
                case "TRX_PostponeTab":
                    published = ParseTRX_PostponeTab(eventXml, ref tld, ref node);
                    break;
                case "TRX_TabSaleRemWave":
                    published = ParseTRX_TabSaleRemWave(eventXml, ref tld, ref node);
                    break;
                case "TRX_CancelTab":
                    published = ParseTRX_CancelTab(eventXml, ref tld, ref node);
                    break;
                case "TRX_TransferWave":
                    published = ParseTRX_TransferWave(eventXml, ref tld, ref node);
                    break;
                case "TRX_TotalTab":
                    published = ParseTRX_TotalTab(eventXml, ref tld, ref node);
                    break;
                case "TRX_CloseTab":
                    published = ParseTRX_CloseTab(eventXml, ref tld, ref node);
                    break;
                case "TRX_TabAddAdjustment":
                    published = ParseTRX_TabAddAdjustment(eventXml, ref tld, ref node);
                    break;
                case "TRX_TabCancelAdjustment":
                    published = ParseTRX_TabCancelAdjustment(eventXml, ref tld, ref node);
                    break;
                case "TRX_DayParts":
                    published = ParseTRX_DayParts(eventXml, ref tld, ref node);
                    break;
                case "TRX_TenderTable":
                    published = ParseTRX_TenderTable(eventXml, ref tld, ref node);
                    break;
                case "TRX_TaxTable":
                    published = ParseTRX_TaxTable(eventXml, ref tld, ref node);
                    break;
            }
            // Passes the parser's result back unchanged, and stays false when no case matched.
            return published;
        }

        /// <summary>
        /// Publishes any event type through one generic TLDEvent message without interpreting its
        /// content. The child element named after the type is serialized with ToString, which
        /// indents the markup by default, and sent as the data string alongside RegId and Time. If
        /// no such child exists, Element returns null and ToString throws NullReferenceException,
        /// which the catch logs before returning false. Example: Type "TRX_DayOpen" with a
        /// TRX_DayOpen child yields data holding exactly that child's markup, including its
        /// attributes and descendants.
        /// </summary>
        private Boolean ParseTldEvt(String type, XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITLDEvent message = new TLDEvent();
                message.tld = tld;
                message.node = node;
                message.Type = type;
                // Only the first child with this name is serialized; any further siblings of the
                // same name are not carried in data.
                message.data = eventXml.Element(type).ToString();
                // Casting an XAttribute to String returns null when the attribute is missing.
                // RegId and Time can therefore be null in the published message instead of causing
                // an exception; every parser below reads them the same way.
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");

                // Whatever PublishMessage returns is handed back to the handler. An exception
                // thrown by it lands in the catch and becomes false.
                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the ParseTldEvt", this), ex);
            }

            // Reached only after an exception has been logged.
            return false;
        }

        #region Event Parsers

        /// <summary>
        /// Builds an Ev_POSShutDown message. The type copied here is the Ev_POSShutDown child's own
        /// Type attribute, separate from the outer Event Type that chose this parser. If that child
        /// is missing, Element returns null and the Attribute call throws, so nothing is published.
        /// </summary>
        private Boolean ParseEv_POSShutDown(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                IEv_POSShutDown message = new Ev_POSShutDown();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                // A shutdown child without a Type attribute still publishes, with type null.
                message.type = (String)eventXml.Element("Ev_POSShutDown").Attribute("Type");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the Ev_POSShutDown parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Copies COD, POD and WorkingMode from the Ev_SetCOD child as strings. Each lookup returns
        /// the first child with that name, and any attribute may be null when absent, but the child
        /// itself must exist or the first lookup throws and the event is dropped.
        /// </summary>
        private Boolean ParseEv_SetCOD(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                IEv_SetCOD message = new Ev_SetCOD();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.cod = (String)eventXml.Element("Ev_SetCOD").Attribute("COD");
                message.pod = (String)eventXml.Element("Ev_SetCOD").Attribute("POD");
                message.workingMode = (String)eventXml.Element("Ev_SetCOD").Attribute("WorkingMode");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the Ev_SetCOD parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Copies the BusinessDate attribute as an unparsed string, so its format passes through
        /// exactly as received, and a missing attribute gives null.
        /// </summary>
        private Boolean ParseTRX_DayOpen(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_DayOpen message = new TRX_DayOpen();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.businessDate = (String)eventXml.Element("TRX_DayOpen").Attribute("BusinessDate");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_DayOpen parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Same shape as the day-open parser for TRX_DayClose: the shared RegId and Time header,
        /// with BusinessDate kept as text and null when absent.
        /// </summary>
        private Boolean ParseTRX_DayClose(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_DayClose message = new TRX_DayClose();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.businessDate = (String)eventXml.Element("TRX_DayClose").Attribute("BusinessDate");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_DayClose parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Reads child elements with XPath paths relative to the Event element. The numeric and
        /// Boolean fields are tested for presence first, because an explicit conversion of a null
        /// XElement to Int32 or Boolean throws; an absent element gives 0 or false instead. Text
        /// that is present but cannot be parsed still throws FormatException and drops the event.
        /// Example: ManagerID text 17 gives 17, no ManagerID gives 0, and ManagerID text x
        /// publishes nothing.
        /// </summary>
        private Boolean ParseTRX_GetAuthorization(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_GetAuthorization message = new TRX_GetAuthorization();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                // The presence test and the conversion each run the same XPath query, and both
                // return the first match, so they always refer to the same element.
                message.managerId = eventXml.XPathSelectElement("./TRX_GetAuthorization/ManagerID") != null ? (Int32)eventXml.XPathSelectElement("./TRX_GetAuthorization/ManagerID") : 0;
                message.managerName = (String)eventXml.XPathSelectElement("./TRX_GetAuthorization/ManagerName");
                message.securiryLevel = eventXml.XPathSelectElement("./TRX_GetAuthorization/SecurityLevel") != null ? (Int32)eventXml.XPathSelectElement("./TRX_GetAuthorization/SecurityLevel") : 0;
                message.expirationDate = (String)eventXml.XPathSelectElement("./TRX_GetAuthorization/ExpirationDate");
                message.password = (String)eventXml.XPathSelectElement("./TRX_GetAuthorization/Password");
                // The Boolean conversion accepts true, false, 1 or 0 in the element text, ignoring
                // case and surrounding whitespace; any other text throws.
                message.isLogged = eventXml.XPathSelectElement("./TRX_GetAuthorization/IsLogged") != null ? (Boolean)eventXml.XPathSelectElement("./TRX_GetAuthorization/IsLogged") : false;

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_GetAuthorization parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Copies WorkingMode from the TRX_SetWorkingMode child. The Ev_SetCOD parser reads an
        /// attribute of the same name from its own child.
        /// </summary>
        private Boolean ParseTRX_SetWorkingMode(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_SetWorkingMode message = new TRX_SetWorkingMode();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.workingMode = (String)eventXml.Element("TRX_SetWorkingMode").Attribute("WorkingMode");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_SetWorkingMode parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Uses the same child element names as the authorization parser, but every field is cast
        /// to String. ManagerID and SecurityLevel therefore stay as text, and an absent element
        /// yields null rather than 0.
        /// </summary>
        private Boolean ParseTRX_LogToggleRunnerBox(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_LogToggleRunnerBox message = new TRX_LogToggleRunnerBox();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.managerId = (String)eventXml.XPathSelectElement("./TRX_LogToggleRunnerBox/ManagerID");
                message.managerName = (String)eventXml.XPathSelectElement("./TRX_LogToggleRunnerBox/ManagerName");
                message.securiryLevel = (String)eventXml.XPathSelectElement("./TRX_LogToggleRunnerBox/SecurityLevel");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_LogToggleRunnerBox parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Reads a lowercase amount attribute. XML names are case-sensitive, so an attribute
        /// spelled Amount would not be found and would yield null. The value stays a string with no
        /// numeric parsing.
        /// </summary>
        private Boolean ParseTRX_InitGTotal(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_InitGTotal message = new TRX_InitGTotal();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.amount = (String)eventXml.Element("TRX_InitGTotal").Attribute("amount");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_InitGTotal parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// PODId comes from an attribute of the child, while the remaining fields are child
        /// elements found by XPath. CrewId and CrewSecurityLevel default to 0 and InitialFloat to
        /// 0.0 when their elements are absent; the string fields become null.
        /// </summary>
        private Boolean ParseTRX_SetSMState(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_SetSMState message = new TRX_SetSMState();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.podId = (String)eventXml.Element("TRX_SetSMState").Attribute("PODId");
                message.posState = (String)eventXml.XPathSelectElement("./TRX_SetSMState/POSState");
                // The path uses CrewId with a lowercase d, while the login and logout parsers read
                // CrewID. Each lookup only finds its exact spelling.
                message.crewId = eventXml.XPathSelectElement("./TRX_SetSMState/CrewId") != null ? (Int32)eventXml.XPathSelectElement("./TRX_SetSMState/CrewId") : 0;
                message.crewName = (String)eventXml.XPathSelectElement("./TRX_SetSMState/CrewName");
                message.crewSecurityLevel = eventXml.XPathSelectElement("./TRX_SetSMState/CrewSecurityLevel") != null ? (Int32)eventXml.XPathSelectElement("./TRX_SetSMState/CrewSecurityLevel") : 0;
                message.loginTime = (String)eventXml.XPathSelectElement("./TRX_SetSMState/LoginTime");
                message.logoutTime = (String)eventXml.XPathSelectElement("./TRX_SetSMState/LogoutTime");
                // The Double conversion uses the culture-invariant XML number format. So 150.50
                // parses as 150.5 on any machine, while 150,50 throws and the whole event is
                // dropped.
                message.initialFloat = eventXml.XPathSelectElement("./TRX_SetSMState/InitialFloat") != null ? (Double)eventXml.XPathSelectElement("./TRX_SetSMState/InitialFloat") : 0.0;

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_SetSMState parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Carries only the common header: tld, node, RegId and Time. No child element is read, so
        /// this parser succeeds even when the event has no TRX_UnaDrawerOpening child.
        /// </summary>
        private Boolean ParseTRX_UnaDrawerOpening(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_UnaDrawerOpening message = new TRX_UnaDrawerOpening();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_UnaDrawerOpening parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Unlike most parsers here, the numeric fields are attributes rather than child elements.
        /// The null check on each XAttribute keeps a missing FaceValue or Amount at 0.0, since
        /// casting a null XAttribute to Double throws. TenderID and TenderName stay strings.
        /// </summary>
        private Boolean ParseTRX_RegTransfer(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_RegTransfer message = new TRX_RegTransfer();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.operType = (String)eventXml.Element("TRX_RegTransfer").Attribute("OperType");
                message.transferType = (String)eventXml.Element("TRX_RegTransfer").Attribute("TransferType");
                message.tenderId = (String)eventXml.Element("TRX_RegTransfer").Attribute("TenderID");
                message.tenderName = (String)eventXml.Element("TRX_RegTransfer").Attribute("TenderName");
                message.faceValue = eventXml.Element("TRX_RegTransfer").Attribute("FaceValue") != null ? (Double)eventXml.Element("TRX_RegTransfer").Attribute("FaceValue") : 0.0;
                // Example: Amount="25.75" gives 25.75, no Amount attribute gives 0.0, and
                // Amount="" throws FormatException, so the event is logged and not published.
                message.amount = eventXml.Element("TRX_RegTransfer").Attribute("Amount") != null ? (Double)eventXml.Element("TRX_RegTransfer").Attribute("Amount") : 0.0;

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_RegTransfer parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Like the shutdown parser, reads a Type attribute from its own child,
        /// Ev_CancelSpecialTrx. That value is distinct from the event-level Type that was used for
        /// dispatch.
        /// </summary>
        private Boolean ParseEv_CancelSpecialTrx(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                IEv_CancelSpecialTrx message = new Ev_CancelSpecialTrx();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.type = (String)eventXml.Element("Ev_CancelSpecialTrx").Attribute("Type");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the Ev_CancelSpecialTrx parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Copies the PODId attribute, the same attribute name the SetSMState parser reads from its
        /// own child.
        /// </summary>
        private Boolean ParseTRX_SetPOD(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_SetPOD message = new TRX_SetPOD();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.podId = (String)eventXml.Element("TRX_SetPOD").Attribute("PODId");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_SetPOD parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Mixes defaulted and plain fields. CrewID and CrewSecurityLevel fall back to 0 and
        /// AutoLogin to false when absent, while CrewName, POD and RemotePOD become null.
        /// </summary>
        private Boolean ParseTRX_OperLogin(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_OperLogin message = new TRX_OperLogin();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                // CrewID is spelled with a capital D here, against CrewId in the SetSMState
                // parser; the XML must use exactly this spelling for the value to be read.
                message.crewId = eventXml.XPathSelectElement("./TRX_OperLogin/CrewID") != null ? (Int32)eventXml.XPathSelectElement("./TRX_OperLogin/CrewID") : 0;
                message.crewName = (String)eventXml.XPathSelectElement("./TRX_OperLogin/CrewName");
                message.crewSecurityLevel = eventXml.XPathSelectElement("./TRX_OperLogin/CrewSecurityLevel") != null ? (Int32)eventXml.XPathSelectElement("./TRX_OperLogin/CrewSecurityLevel") : 0;
                message.pod = (String)eventXml.XPathSelectElement("./TRX_OperLogin/POD");
                message.remotePOD = (String)eventXml.XPathSelectElement("./TRX_OperLogin/RemotePOD");
                message.autoLogin = eventXml.XPathSelectElement("./TRX_OperLogin/AutoLogin") != null ? (Boolean)eventXml.XPathSelectElement("./TRX_OperLogin/AutoLogin") : false;

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_OperLogin parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Logout counterpart of the login parser with only CrewID, CrewName and AutoLogout. When
        /// absent these give 0, null and false respectively.
        /// </summary>
        private Boolean ParseTRX_OperLogout(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_OperLogout message = new TRX_OperLogout();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.crewId = eventXml.XPathSelectElement("./TRX_OperLogout/CrewID") != null ? (Int32)eventXml.XPathSelectElement("./TRX_OperLogout/CrewID") : 0;
                message.crewName = (String)eventXml.XPathSelectElement("./TRX_OperLogout/CrewName");
                message.autoLogout = eventXml.XPathSelectElement("./TRX_OperLogout/AutoLogout") != null ? (Boolean)eventXml.XPathSelectElement("./TRX_OperLogout/AutoLogout") : false;
                
                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_OperLogout parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Config and POSConfig are optional. Each is built only when its element is present;
        /// otherwise the message field is null rather than an empty object. POS and POD are
        /// attributes of the TRX_BaseConfig child and stay strings.
        /// </summary>
        private Boolean ParseTRX_BaseConfig(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_BaseConfig message = new TRX_BaseConfig();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.pos = (String)eventXml.Element("TRX_BaseConfig").Attribute("POS");
                message.pod = (String)eventXml.Element("TRX_BaseConfig").Attribute("POD");
                // The configuration constructors only ever receive a non-null element, because the
                // null case is handled before they are called.
                message.config = eventXml.XPathSelectElement("./TRX_BaseConfig/Config") != null ? new Config(eventXml.XPathSelectElement("./TRX_BaseConfig/Config")) : null;
                message.posConfig = eventXml.XPathSelectElement("./TRX_BaseConfig/POSConfig") != null ? new POSConfig(eventXml.XPathSelectElement("./TRX_BaseConfig/POSConfig")) : null;
                
                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_BaseConfig parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Copies only the Key attribute of the TRX_SvdItem child, as a string that is null when
        /// absent.
        /// </summary>
        private Boolean ParseTRX_SvdItem(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_SvdItem message = new TRX_SvdItem();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.key = (String)eventXml.Element("TRX_SvdItem").Attribute("Key");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_SvdItem parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Header-only, like the drawer-opening parser: nothing beyond RegId and Time is read, so
        /// the event publishes even without a TRX_SkipCar child.
        /// </summary>
        private Boolean ParseTRX_SkipCar(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_SkipCar message = new TRX_SkipCar();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                
                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_SkipCar parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Collects every Info element under Ev_Custom, in document order, into a list of IInfo.
        /// With no Info elements, or no Ev_Custom child at all, XPathSelectElements yields nothing
        /// and the list is empty, not null, so the message is still published. Example: three Info
        /// children give a three-item list.
        /// </summary>
        private Boolean ParseEv_Custom(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                IEv_Custom message = new Ev_Custom();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                // ToList runs the Info constructors immediately. An exception in any one of them
                // is thrown here and drops the whole event rather than surfacing later during
                // publishing.
                message.info = eventXml.XPathSelectElements("./Ev_Custom/Info").Select(element => new Info(element)).ToList<IInfo>();

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the Ev_Custom parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Header-only event: only RegId and Time travel with tld and node.
        /// </summary>
        private Boolean ParseEv_TLOGErased(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                IEv_TLOGErased message = new Ev_TLOGErased();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                
                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the Ev_TLOGErased parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Copies the recoveredTLOGFile attribute as a string. The name starts with a lowercase r,
        /// and an attribute spelled differently would be missed and give null.
        /// </summary>
        private Boolean ParseEv_TLOGRecoveredFromWay(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                IEv_TLOGRecoveredFromWay message = new Ev_TLOGRecoveredFromWay();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.recoveredTLOGFile = (String)eventXml.Element("Ev_TLOGRecoveredFromWay").Attribute("recoveredTLOGFile");
                
                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the Ev_TLOGRecoveredFromWay parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// newDateTime is passed on as the raw attribute text. No date parsing happens, so any
        /// format the source sends is accepted unchanged.
        /// </summary>
        private Boolean ParseTRX_FPChangePosDateTime(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_FPChangePosDateTime message = new TRX_FPChangePosDateTime();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.newDateTime = (String)eventXml.Element("TRX_FPChangePosDateTime").Attribute("newDateTime");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_FPChangePosDateTime parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// NewGTotal and CurrentGTotal are child elements parsed as Double, each defaulting to 0.0
        /// when absent. POS and POD are attributes kept as strings. Example: NewGTotal 1000.00 with
        /// no CurrentGTotal gives 1000.0 and 0.0.
        /// </summary>
        private Boolean ParseTRX_AdjustGTotal(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_AdjustGTotal message = new TRX_AdjustGTotal();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.pos = (String)eventXml.Element("TRX_AdjustGTotal").Attribute("POS");
                message.pod = (String)eventXml.Element("TRX_AdjustGTotal").Attribute("POD");
                message.newGTotal = eventXml.XPathSelectElement("./TRX_AdjustGTotal/NewGTotal") != null ? (Double)eventXml.XPathSelectElement("./TRX_AdjustGTotal/NewGTotal") : 0.0;
                message.currentGTotal = eventXml.XPathSelectElement("./TRX_AdjustGTotal/CurrentGTotal") != null ? (Double)eventXml.XPathSelectElement("./TRX_AdjustGTotal/CurrentGTotal") : 0.0;

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_AdjustGTotal parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Same shape as the total adjustment parser, using NewVoidAmount and CurrentVoidAmount. A
        /// value that is present but not numeric throws and drops the whole event, not just that
        /// one field.
        /// </summary>
        private Boolean ParseTRX_AdjustVoidAmount(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_AdjustVoidAmount message = new TRX_AdjustVoidAmount();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.pos = (String)eventXml.Element("TRX_AdjustVoidAmount").Attribute("POS");
                message.pod = (String)eventXml.Element("TRX_AdjustVoidAmount").Attribute("POD");
                message.newVoidAmount = eventXml.XPathSelectElement("./TRX_AdjustVoidAmount/NewVoidAmount") != null ? (Double)eventXml.XPathSelectElement("./TRX_AdjustVoidAmount/NewVoidAmount") : 0.0;
                message.currentVoidAmount = eventXml.XPathSelectElement("./TRX_AdjustVoidAmount/CurrentVoidAmount") != null ? (Double)eventXml.XPathSelectElement("./TRX_AdjustVoidAmount/CurrentVoidAmount") : 0.0;

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_AdjustVoidAmount parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Three Int32 counters and one Double default to 0 and 0.0 when their elements are
        /// missing. The Int32 conversion fails on a value above 2147483647 or one with a decimal
        /// point such as 12.0, and the event is then logged and not published.
        /// </summary>
        private Boolean ParseTRX_FPReadFiscalValues(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_FPReadFiscalValues message = new TRX_FPReadFiscalValues();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.pos = (String)eventXml.Element("TRX_FPReadFiscalValues").Attribute("POS");
                message.fiscalPrinterId = eventXml.XPathSelectElement("./TRX_FPReadFiscalValues/FiscalPrinterId") != null ? (Int32)eventXml.XPathSelectElement("./TRX_FPReadFiscalValues/FiscalPrinterId") : 0;
                message.couponNumber = eventXml.XPathSelectElement("./TRX_FPReadFiscalValues/CouponNumber") != null ? (Int32)eventXml.XPathSelectElement("./TRX_FPReadFiscalValues/CouponNumber") : 0;
                message.reductionNumber = eventXml.XPathSelectElement("./TRX_FPReadFiscalValues/ReductionNumber") != null ? (Int32)eventXml.XPathSelectElement("./TRX_FPReadFiscalValues/ReductionNumber") : 0;
                message.gTotal = eventXml.XPathSelectElement("./TRX_FPReadFiscalValues/GTotal") != null ? (Double)eventXml.XPathSelectElement("./TRX_FPReadFiscalValues/GTotal") : 0.0;

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_FPReadFiscalValues parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Builds the Order from the first Order element under TRX_Waste. The lookup result goes
        /// straight to the Order constructor with no null branch, unlike the optional parts in the
        /// configuration parser, so what happens with a missing Order is decided by that
        /// constructor.
        /// </summary>
        private Boolean ParseTRX_Waste(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_Waste message = new TRX_Waste();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.pod = (String)eventXml.Element("TRX_Waste").Attribute("POD");
                message.order = new Order(eventXml.XPathSelectElement("./TRX_Waste/Order"));

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_Waste parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Same layout as the waste parser: a POD attribute and an Order child, with only the
        /// message class differing.
        /// </summary>
        private Boolean ParseTRX_Refund(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_Refund message = new TRX_Refund();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.pod = (String)eventXml.Element("TRX_Refund").Attribute("POD");
                message.order = new Order(eventXml.XPathSelectElement("./TRX_Refund/Order"));

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_Refund parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// POD attribute and Order child, read the same way as for refunds and published as a
        /// TRX_Overring message.
        /// </summary>
        private Boolean ParseTRX_Overring(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_Overring message = new TRX_Overring();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.pod = (String)eventXml.Element("TRX_Overring").Attribute("POD");
                message.order = new Order(eventXml.XPathSelectElement("./TRX_Overring/Order"));

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_Overring parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Another POD and Order pair. The dispatch switch matches TRX_Cashout exactly, so a
        /// differently cased type name never reaches this parser.
        /// </summary>
        private Boolean ParseTRX_Cashout(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_Cashout message = new TRX_Cashout();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.pod = (String)eventXml.Element("TRX_Cashout").Attribute("POD");
                message.order = new Order(eventXml.XPathSelectElement("./TRX_Cashout/Order"));

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_Cashout parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Adds a lowercase status attribute to the POD and Order fields shared with the other
        /// order events. status is copied as a string and is null when missing.
        /// </summary>
        private Boolean ParseTRX_Sale(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_Sale message = new TRX_Sale();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.status = (String)eventXml.Element("TRX_Sale").Attribute("status");
                message.pod = (String)eventXml.Element("TRX_Sale").Attribute("POD");
                message.order = new Order(eventXml.XPathSelectElement("./TRX_Sale/Order"));
                
                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_Sale parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// TotalTimeOpen is not involved here; TotalOpenTime is cast to Int64 without a presence
        /// check. A missing attribute makes the conversion throw ArgumentNullException, and the
        /// event is logged and not published. A missing UnauthorizedOpen, by contrast, only leaves
        /// unauthorized null. Example: TotalOpenTime="4500" gives 4500.
        /// </summary>
        private Boolean ParseEv_DrawerClose(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                IEv_DrawerClose message = new Ev_DrawerClose();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.totalOpenTime = (Int64)eventXml.Element("Ev_DrawerClose").Attribute("TotalOpenTime");
                message.unauthorized = (String)eventXml.Element("Ev_DrawerClose").Attribute("UnauthorizedOpen");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the Ev_DrawerClose parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Builds one OrderNotRecalled per matching child element, in document order. When none are
        /// found the list is empty and the message is still published.
        /// </summary>
        private Boolean ParseTRX_OrderNotRecalled(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_OrderNotRecalled message = new TRX_OrderNotRecalled();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.orderNotRecalled = eventXml.XPathSelectElements("./TRX_OrderNotRecalled/OrderNotRecalled").Select(element => new OrderNotRecalled(element)).ToList<IOrderNotRecalled>();

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_OrderNotRecalled parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// All four attributes stay strings, including CustomCounterValue and OperationValue, so no
        /// arithmetic or validation happens here. The message's property names are capitalized,
        /// unlike those set by the other parsers.
        /// </summary>
        private Boolean ParseTRX_UpdateCustomCounter(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_UpdateCustomCounter message = new TRX_UpdateCustomCounter();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.CustomCounterName = (String)eventXml.Element("TRX_UpdateCustomCounter").Attribute("CustomCounterName");
                message.CustomCounterValue = (String)eventXml.Element("TRX_UpdateCustomCounter").Attribute("CustomCounterValue");
                message.Operation = (String)eventXml.Element("TRX_UpdateCustomCounter").Attribute("Operation");
                message.OperationValue = (String)eventXml.Element("TRX_UpdateCustomCounter").Attribute("OperationValue");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_UpdateCustomCounter parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// TenderID is the only typed field, and it is cast to Int32 without a presence check, so a
        /// missing or non-integer TenderID throws and drops the event. FaceValue and Amount stay
        /// strings here, whereas the register transfer parser turns attributes of the same names
        /// into Double. Example: TenderID="3" gives 3.
        /// </summary>
        private Boolean ParseTRX_RefundByAmount(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_RefundByAmount message = new TRX_RefundByAmount();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.operType = (String)eventXml.Element("TRX_RefundByAmount").Attribute("OperType");
                message.transferType = (String)eventXml.Element("TRX_RefundByAmount").Attribute("TransferType");
                message.tenderID = (Int32)eventXml.Element("TRX_RefundByAmount").Attribute("TenderID");
                message.tenderName = (String)eventXml.Element("TRX_RefundByAmount").Attribute("TenderName");
                message.faceValue = (String)eventXml.Element("TRX_RefundByAmount").Attribute("FaceValue");
                message.amount = (String)eventXml.Element("TRX_RefundByAmount").Attribute("Amount");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_RefundByAmount parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Copies the deviceId, operatorId and managerId attributes, all with a lowercase first
        /// letter and all kept as strings.
        /// </summary>
        private Boolean ParseTRX_EnableDevice(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_EnableDevice message = new TRX_EnableDevice();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.deviceId = (String)eventXml.Element("TRX_EnableDevice").Attribute("deviceId");
                message.operatorId = (String)eventXml.Element("TRX_EnableDevice").Attribute("operatorId");
                message.managerId = (String)eventXml.Element("TRX_EnableDevice").Attribute("managerId");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_EnableDevice parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Reads only deviceId; unlike the enable parser, no operator or manager attribute is
        /// copied.
        /// </summary>
        private Boolean ParseTRX_DisableDevice(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_DisableDevice message = new TRX_DisableDevice();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.deviceId = (String)eventXml.Element("TRX_DisableDevice").Attribute("deviceId");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_DisableDevice parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// tabNumber and tabTimestamp stay strings, so a tab number such as 007 keeps its leading
        /// zeros in the message.
        /// </summary>
        private Boolean ParseTRX_HoldTabNumber(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_HoldTabNumber message = new TRX_HoldTabNumber();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.deviceId = (String)eventXml.Element("TRX_HoldTabNumber").Attribute("deviceId");
                message.tabNumber = (String)eventXml.Element("TRX_HoldTabNumber").Attribute("tabNumber");
                message.tabTimestamp = (String)eventXml.Element("TRX_HoldTabNumber").Attribute("tabTimestamp");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_HoldTabNumber parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Release counterpart of the hold parser, with deviceId and tabNumber but no timestamp.
        /// </summary>
        private Boolean ParseTRX_ReleaseTabNumber(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_ReleaseTabNumber message = new TRX_ReleaseTabNumber();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.deviceId = (String)eventXml.Element("TRX_ReleaseTabNumber").Attribute("deviceId");
                message.tabNumber = (String)eventXml.Element("TRX_ReleaseTabNumber").Attribute("tabNumber");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_ReleaseTabNumber parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Copies five attributes of the new tab. Each is independently null when absent, and only
        /// a missing TRX_CreateTab child makes the parser fail.
        /// </summary>
        private Boolean ParseTRX_CreateTab(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_CreateTab message = new TRX_CreateTab();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.deviceId = (String)eventXml.Element("TRX_CreateTab").Attribute("deviceId");
                message.tabNumber = (String)eventXml.Element("TRX_CreateTab").Attribute("tabNumber");
                message.tabName = (String)eventXml.Element("TRX_CreateTab").Attribute("tabName");
                message.roomNumber = (String)eventXml.Element("TRX_CreateTab").Attribute("roomNumber");
                message.tabTimestamp = (String)eventXml.Element("TRX_CreateTab").Attribute("tabTimestamp");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_CreateTab parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Copies tabNumber and startTimestamp as strings. Here the timestamp attribute is
        /// startTimestamp rather than the tabTimestamp used by the other tab parsers.
        /// </summary>
        private Boolean ParseTRX_TabSaleStart(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_TabSaleStart message = new TRX_TabSaleStart();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.tabNumber = (String)eventXml.Element("TRX_TabSaleStart").Attribute("tabNumber");
                message.startTimestamp = (String)eventXml.Element("TRX_TabSaleStart").Attribute("startTimestamp");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_TabSaleStart parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Combines the tab number with waveOrderKey and an Order built from the first Order under
        /// TRX_TabSaleAddWave.
        /// </summary>
        private Boolean ParseTRX_TabSaleAddWave(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_TabSaleAddWave message = new TRX_TabSaleAddWave();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.tabNumber = (String)eventXml.Element("TRX_TabSaleAddWave").Attribute("tabNumber");
                message.waveOrderKey = (String)eventXml.Element("TRX_TabSaleAddWave").Attribute("waveOrderKey");
                // As in the order events, the lookup result goes to Order without a null branch.
                message.order = new Order(eventXml.XPathSelectElement("./TRX_TabSaleAddWave/Order"));

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_TabSaleAddWave parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Only tabNumber is read beyond the common header.
        /// </summary>
        private Boolean ParseTRX_PostponeTab(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_PostponeTab message = new TRX_PostponeTab();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.tabNumber = (String)eventXml.Element("TRX_PostponeTab").Attribute("tabNumber");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_PostponeTab parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Identifies the removed wave by tabNumber and waveOrderKey only. No Order is read, unlike
        /// the add-wave parser.
        /// </summary>
        private Boolean ParseTRX_TabSaleRemWave(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_TabSaleRemWave message = new TRX_TabSaleRemWave();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.tabNumber = (String)eventXml.Element("TRX_TabSaleRemWave").Attribute("tabNumber");
                message.waveOrderKey = (String)eventXml.Element("TRX_TabSaleRemWave").Attribute("waveOrderKey");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_TabSaleRemWave parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Reads only tabNumber beyond the header; a missing attribute still publishes with
        /// tabNumber null.
        /// </summary>
        private Boolean ParseTRX_CancelTab(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_CancelTab message = new TRX_CancelTab();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.tabNumber = (String)eventXml.Element("TRX_CancelTab").Attribute("tabNumber");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_CancelTab parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Carries the source tab number, the target tab number and the waveOrderKey as strings. No
        /// comparison between the two tab numbers is made here.
        /// </summary>
        private Boolean ParseTRX_TransferWave(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_TransferWave message = new TRX_TransferWave();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.fromTabNumber = (String)eventXml.Element("TRX_TransferWave").Attribute("fromTabNumber");
                message.toTabNumber = (String)eventXml.Element("TRX_TransferWave").Attribute("toTabNumber");
                message.waveOrderKey = (String)eventXml.Element("TRX_TransferWave").Attribute("waveOrderKey");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_TransferWave parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// tabStatus is copied as free text alongside tabNumber and tabTimestamp, so no set of
        /// allowed status values is enforced.
        /// </summary>
        private Boolean ParseTRX_TotalTab(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_TotalTab message = new TRX_TotalTab();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.tabNumber = (String)eventXml.Element("TRX_TotalTab").Attribute("tabNumber");
                message.tabTimestamp = (String)eventXml.Element("TRX_TotalTab").Attribute("tabTimestamp");
                message.tabStatus = (String)eventXml.Element("TRX_TotalTab").Attribute("tabStatus");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_TotalTab parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// The only tab parser that reads both tabTimestamp and an Order from its child.
        /// </summary>
        private Boolean ParseTRX_CloseTab(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_CloseTab message = new TRX_CloseTab();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.tabNumber = (String)eventXml.Element("TRX_CloseTab").Attribute("tabNumber");
                message.tabTimestamp = (String)eventXml.Element("TRX_CloseTab").Attribute("tabTimestamp");
                // The Order comes from the first Order element under TRX_CloseTab, found by a path
                // relative to the Event element.
                message.order = new Order(eventXml.XPathSelectElement("./TRX_CloseTab/Order"));

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_CloseTab parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Same fields as the add-wave parser: tabNumber, waveOrderKey and an Order from the first
        /// Order under TRX_TabAddAdjustment.
        /// </summary>
        private Boolean ParseTRX_TabAddAdjustment(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_TabAddAdjustment message = new TRX_TabAddAdjustment();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.tabNumber = (String)eventXml.Element("TRX_TabAddAdjustment").Attribute("tabNumber");
                message.waveOrderKey = (String)eventXml.Element("TRX_TabAddAdjustment").Attribute("waveOrderKey");
                message.order = new Order(eventXml.XPathSelectElement("./TRX_TabAddAdjustment/Order"));

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_TabAddAdjustment parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Reads only tabNumber; neither waveOrderKey nor an Order is copied, unlike the
        /// add-adjustment parser.
        /// </summary>
        private Boolean ParseTRX_TabCancelAdjustment(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_TabCancelAdjustment message = new TRX_TabCancelAdjustment();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.tabNumber = (String)eventXml.Element("TRX_TabCancelAdjustment").Attribute("tabNumber");

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_TabCancelAdjustment parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Each weekday element is optional and maps to its own class, and absent days give null
        /// fields. Example: a TRX_DayParts child holding only DayPartMonday publishes one day part
        /// and six nulls. The name attribute is copied as a string.
        /// </summary>
        private Boolean ParseTRX_DayParts(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_DayParts message = new TRX_DayParts();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                message.name = (String)eventXml.Element("TRX_DayParts").Attribute("name");
                // Each weekday constructor only ever receives a present element, because the null
                // case is decided before the constructor is called.
                message.dayPartMonday = eventXml.XPathSelectElement("./TRX_DayParts/DayPartMonday") != null ? new DayPartMonday(eventXml.XPathSelectElement("./TRX_DayParts/DayPartMonday")) : null;
                message.dayPartTuesday = eventXml.XPathSelectElement("./TRX_DayParts/DayPartTuesday") != null ? new DayPartTuesday(eventXml.XPathSelectElement("./TRX_DayParts/DayPartTuesday")) : null;
                message.dayPartWednesday = eventXml.XPathSelectElement("./TRX_DayParts/DayPartWednesday") != null ? new DayPartWednesday(eventXml.XPathSelectElement("./TRX_DayParts/DayPartWednesday")) : null;
                message.dayPartThursday = eventXml.XPathSelectElement("./TRX_DayParts/DayPartThursday") != null ? new DayPartThursday(eventXml.XPathSelectElement("./TRX_DayParts/DayPartThursday")) : null;
                message.dayPartFriday = eventXml.XPathSelectElement("./TRX_DayParts/DayPartFriday") != null ? new DayPartFriday(eventXml.XPathSelectElement("./TRX_DayParts/DayPartFriday")) : null;
                message.dayPartSaturday = eventXml.XPathSelectElement("./TRX_DayParts/DayPartSaturday") != null ? new DayPartSaturday(eventXml.XPathSelectElement("./TRX_DayParts/DayPartSaturday")) : null;
                message.dayPartSunday = eventXml.XPathSelectElement("./TRX_DayParts/DayPartSunday") != null ? new DayPartSunday(eventXml.XPathSelectElement("./TRX_DayParts/DayPartSunday")) : null;
                
                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_DayParts parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Builds one TenderType per matching element, in document order. The list is empty, not
        /// null, when there are none.
        /// </summary>
        private Boolean ParseTRX_TenderTable(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                ITRX_TenderTable message = new TRX_TenderTable();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                // As with the other list parsers, ToList builds every TenderType immediately, so
                // one failing element drops the whole table.
                message.tenderType = eventXml.XPathSelectElements("./TRX_TenderTable/TenderType").Select(element => new TenderType(element)).ToList<ITenderType>();
                
                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_TenderTable parser", this), ex);
            }

            return false;
        }

        /// <summary>
        /// Builds the tax table message from the TaxType elements of the TRX_TaxTable child. Its
        /// types are named through the v1000 namespace rather than by their short names.
        /// </summary>
        private Boolean ParseTRX_TaxTable(XElement eventXml, ref TLD tld, ref Node node)
        {
            try
            {
                // Full qualification pins the message, list item and interface types to the v1000
                // namespace, whatever the other imported namespaces declare.
                BribeRix.Hydra.STLD.Messages.v1000.ITRX_TaxTable message = new BribeRix.Hydra.STLD.Messages.v1000.TRX_TaxTable();
                message.tld = tld;
                message.node = node;
                message.regId = (String)eventXml.Attribute("RegId");
                message.time = (String)eventXml.Attribute("Time");
                // One TaxType per matching element, in document order. The list is empty when none
                // exist, and the message still publishes.
                message.taxType = eventXml.XPathSelectElements("./TRX_TaxTable/TaxType").Select(element => new BribeRix.Hydra.STLD.Messages.v1000.TaxType(element)).ToList<BribeRix.Hydra.STLD.Messages.v1000.ITaxType>();

                return this.mHydraInterface.PublishMessage(message);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(LogLevel.Info, String.Format("An exception occurred in the TRX_TaxTable parser", this), ex);
            }

            return false;
        }
        #endregion
    }
}
