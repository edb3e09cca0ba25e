/*
 * Routes XML command requests from a point-of-sale client to a payment-device object held in
 * _pedComm and returns each reply as a CashlessData with a topic and an XML message. GetResult
 * checks the optional REGNUM against the register number that GetRegisterInfo takes from the last
 * octet of a local 10.x address. It then dispatches on the lower-cased COMMAND text, and
 * afterwards persists the device's MAC key, label, transaction counter and destination address
 * through PedParameters. A separate path takes text published on a message-hub channel into
 * POSMessage under POSMutex, where the receivepublishmessage command polls for it and clears it.
 * Startup must run after PreMessageHub is assigned, and _pedComm, Persistence and KeyFileName must
 * be set before GetResult is called.
 */
namespace ZaldeVio.Plugin.US.Cashless30
{
    using System;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using System.Xml.Linq;

    using ZaldeVio.Contracts.Cashless30;
    using ZaldeVio.Framework.InternalServices;
    using ZaldeVio.Framework.InternalServices.PubSub;
    using ZaldeVio.Framework.Logging;
    using ZaldeVio.Plugin.US.Cashless30;

    /// <summary>
    /// One instance serves one register: the register number is fixed once by GetRegisterInfo
    /// during Startup, and every later request and hub message is compared against it.
    /// </summary>
    public class PreProcessor
    {
        #region Constants

        private const string UnkownCommand = "<REQUEST><COMMAND>UNKNOWN</COMMAND></REQUEST>";
        /// <summary>
        /// Returned by handlers when a parameter they require is missing or empty, with result code
        /// 60000; the other handlers pass empty or -1 values through to the device call unchanged.
        /// </summary>
        private const string MissingParamError = "<RESPONSE><TERMINATION_STATUS>FAILURE</TERMINATION_STATUS><RESPONSE_TEXT>Missing Parameters</RESPONSE_TEXT><RESULT_CODE>60000</RESULT_CODE><RESULT>FAILURE</RESULT></RESPONSE>";
        /// <summary>
        /// Returned by WrongRegister when the request's REGNUM parses to a different number than
        /// this instance's register; such requests reach no device call and no parameter save.
        /// </summary>
        private const string WrongResiterError = "<RESPONSE><TERMINATION_STATUS>FAILURE</TERMINATION_STATUS><RESPONSE_TEXT>Wrong register</RESPONSE_TEXT><RESULT_CODE>60001</RESULT_CODE><RESULT>FAILURE</RESULT></RESPONSE>";
        /// <summary>
        /// Returned for any command text that matches no case in GetResult's switch, including a
        /// COMMAND element whose text is empty.
        /// </summary>
        private const string UnknownCommandError = "<RESPONSE><TERMINATION_STATUS>FAILURE</TERMINATION_STATUS><RESPONSE_TEXT>Unknown Command</RESPONSE_TEXT><RESULT_CODE>60007</RESULT_CODE><RESULT>FAILURE</RESULT></RESPONSE>";
        /// <summary>
        /// Returned by SlenderizeResult in place of its compact reply when writing that reply
        /// throws.
        /// </summary>
        private const string SlenderizeError = "<RESPONSE><TERMINATION_STATUS>Failure</TERMINATION_STATUS><RESULT_CODE>60010</RESULT_CODE><RESPONSE_TEXT></RESPONSE_TEXT>Unable to slenderize</RESPONSE>";
        /// <summary>
        /// Filled by ReceivePublishedMessage through string.Format, with the received text as {0};
        /// for example "hello" becomes &lt;RESPONSE_TEXT&gt;hello&lt;/RESPONSE_TEXT&gt;, and the
        /// literal "empty" is inserted when nothing arrived in time.
        /// </summary>
        private const string GenericResponse = "<RESPONSE><TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS><RESULT_CODE>-1</RESULT_CODE><RESPONSE_TEXT>{0}</RESPONSE_TEXT></RESPONSE>";
        #endregion Constants

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PreProcessor class
        /// </summary>
        public PreProcessor()
        {
            this.KeepListening = true;
            // Empty is the "nothing waiting" marker: the polling loop in ReceivePublishedMessage
            // treats any non-empty value as a delivered message and resets the slot to empty.
            this.POSMessage = string.Empty;
            // The mutex is unnamed, so it guards POSMessage only inside this process. A Mutex
            // belongs to the thread that acquired it, so every WaitOne below is paired with a
            // ReleaseMutex on the same thread.
            this.POSMutex = new Mutex();
        }
        #endregion Constructor

        #region Interface to external methods

        /// <summary>
        /// Some place to do initialization stuff
        /// </summary>
        public void Startup()
        {
            // Subscribing happens before the register is known, so a hub message arriving in
            // between meets a null _myRegister in POSMessageHandler and is logged as an error
            // rather than stored.
            this.SubscribeToListener();
            this.GetRegisterInfo();
        }

        /// <summary>
        /// The method to subscribe to the listeners
        /// </summary>
        public void SubscribeToListener()
        {
            // subscribe to the POS data channel
            string subScriptionChannel = "DORBEDEX.POS.DATA_MESSAGE";
            MyLogger.Write("Subscribing to " + subScriptionChannel);
            // PreMessageHub starts out null and must be assigned before this call. Every
            // PosMessage on the channel reaches POSMessageHandler, which keeps only those whose
            // TARGET matches this register.
            this.PreMessageHub.Subscribe<PosMessage>(subScriptionChannel, this.POSMessageHandler);
        }
#endregion Interface to external methods

        #region external properties
        /// <summary>
        /// A single slot rather than a queue: a second matching message that arrives before the
        /// poll reads the first one overwrites it.
        /// </summary>
        public string POSMessage { get; set; }

        /// <summary>
        /// Gets or sets the POSMutex
        /// </summary>
        public System.Threading.Mutex POSMutex { get; set; }

        /// <summary>
        /// Gets or sets the _pedComm
        /// </summary>
        public DORBEDEX_Cashless3 _pedComm { get; set; }

        /// <summary>
        /// Gets or sets the KeyFileName
        /// </summary>
        public string KeyFileName { get; set; }

        /// <summary>
        /// Gets or sets the DesktopIP
        /// </summary>
        public string DesktopIP { get; set; }

        public bool KeepListening { get; set; }

        /// <summary>
        /// Gets or sets the Persistence
        /// </summary>
        [Import]
        public IPersistence Persistence { get; set; }
        /// <summary>
        /// Gets or sets the _log
        /// </summary>
        public ILogger _log { get; set; }
        /// <summary>
        /// A public field that stays null until the host assigns a hub; SubscribeToListener uses it
        /// directly.
        /// </summary>
        public IMessageHub PreMessageHub = null;
        /// <summary>
        /// The register number as text, for example "37". It stays null when no usable local
        /// address is found, and then every numeric register comparison throws.
        /// </summary>
        public string _myRegister = null;
#endregion external properties

        #region Internal Properties

        /// <summary>
        /// Gets or sets the LastResponse
        /// </summary>
        private string LastResponse;

        /// <summary>
        /// Gets or sets the _writerSettings
        /// </summary>
        private readonly XmlWriterSettings _writerSettings = new XmlWriterSettings { OmitXmlDeclaration = true, Encoding = Encoding.UTF8 };
        #endregion Internal Properties

        /// <summary>
        /// Works out which register this plugin serves from the local IP address
        /// </summary>
        private void GetRegisterInfo()
        {
            string strReason = string.Empty;
            // strReason collects a diagnostic trace of the addresses examined, but only the
            // returned address is used here.
            string thisIP = GetLorrevexIP(ref strReason);
            // GetLorrevexIP returns "10.0.0" when it finds no usable address; in that case the
            // configured DesktopIP is kept and _myRegister stays null.
            if (thisIP == "10.0.0")
            {
                thisIP = DesktopIP;
            }
            else
            {
                this._myRegister =
                    thisIP.Substring(thisIP.LastIndexOf('.') + 1);
            }
            // Written on both branches, so after Startup DesktopIP always reflects the address
            // this instance settled on.
            DesktopIP = thisIP;
            // When no address was found, _myRegister is null and the log shows an empty register.
            MyLogger.Write("This plugin will be for register " + this._myRegister);
        }

        /// <summary>
        /// The method to get the right IP for this particular regiter.
        /// </summary>
        /// <param name="strFailureReason">The reason why the IP couldn't be found</param>
        /// <returns>the virtual POS ip address to be used</returns>
        public string GetLorrevexIP(ref string strFailureReason)
        {
            // The by-ref reason is reset on each call, so only the current attempt's trace is
            // returned.
            strFailureReason = string.Empty;
            try
            {
                // Resolves every address registered for the local host name. IPv6 addresses in the
                // list never start with "10.", so only IPv4 private addresses in the 10.x range
                // can match.
                IPAddress[] hostIPs = Dns.GetHostAddresses(Dns.GetHostName());
                strFailureReason += "\r\nIP Address Found = " + hostIPs.Length;
                foreach (var thisHostIP in hostIPs)
                {
                    string thisIP = thisHostIP.ToString();
                    strFailureReason += "\r\nIP Found = " + thisIP;
                    if (thisIP.StartsWith("10.") && !thisIP.StartsWith("10.0.0"))
                    {
						strFailureReason += "\r\nIP starts with 10.";
                        // The first match in the order DNS reports wins, so a host with several
                        // 10.x addresses is tied to whichever is listed first.
                        return thisIP;
                    }
                }
            }
            catch (System.SystemException x)
            {
                // SystemException covers the resolver's socket errors; the message is recorded and
                // control falls through to the not-found return.
                strFailureReason += "\r\nFailed to get the IP Address because: " + x.Message;
            }

            // This sentinel can never be a match itself, because the loop rejects the 10.0.0
            // prefix, so callers can compare against it safely.
            return "10.0.0";
        }

        /// <summary>
        /// The method to gather a response from the PED to the incoming POS data
        /// </summary>
        /// <param name="request">the valid POS request</param>
        /// <returns>the result from the command</returns>
        public CashlessData GetResult(XDocument request)
        {
            // Stays as a default instance only when the COMMAND element is absent; that instance
            // is then saved against and returned.
            CashlessData returnData = new CashlessData();
            string thisRegister = string.Empty;

            // REGNUM is optional: without it the register check is skipped entirely and the
            // command runs.
            XElement el = request.Root.Element("REGNUM");
            if (el != null)
            {
                thisRegister = el.Value;
               // The lane number is set on the device object before the register check, so even a
               // request that is then rejected updates it.
               _pedComm._laneNumber = thisRegister;
                // Both sides must be integers: "07" and "7" match, while non-numeric REGNUM text
                // or a null _myRegister makes Int32.Parse throw out of this method to the caller.
                if (Int32.Parse(thisRegister) != Int32.Parse(this._myRegister))
                {
                    //Wrong Register
                    return WrongRegister(thisRegister, this._myRegister);
                }
            }

            MyLogger.Write("XML to process = " + request.ToString());
            XElement elCommand = request.Root.Element("COMMAND");
            // PARAMETERS may be missing. Every parameter helper treats a null element as absent,
            // giving empty strings, -1 or false.
            XElement elParams = request.Root.Element("PARAMETERS");

            if (elCommand != null)
            {
                // Lower-casing makes the match case-insensitive, so "PAYMENT_REQUEST" and
                // "payment_request" reach the same handler.
                string command = elCommand.Value.ToLower();
                MyLogger.Write("Received request to process " + command + " command");
                switch (command)
                {
                    case "pair":
                         returnData = PairCommand(elParams);
                        break;
                    case "unpair":
                        returnData = UnPairCommand(elParams);
                        break;
                    case "test_mac":
                        returnData = TestMac();
                        break;
                    case "start_session":
                        returnData = StartSessionCommand(elParams);
                        break;
                    case "stop_session":
                        returnData = StopSessionCommand(elParams);
                        break;
                    case "payment_request":
                        returnData = PaymentRequestCommand(elParams);
                        break;
                    case "credit_request":
                        returnData = CreditRequestCommand(elParams);
                        break;
                    case "giftcard_activate":
                        returnData = GiftCardActivateCommand(elParams);
                        break;
                    case "giftcard_add":
                        returnData = GiftCardAddCommand(elParams);
                        break;
                    case "giftcard_balance":
                        returnData = GiftCardBalanceCommand();
                        break;
                    case "giftcard_cashout":
                        returnData = GiftCardCashOutCommand();
                        break;
                    case "setdatetime":
                        returnData = SetTimeCommand(elParams);
                        break;
                    case "day_open":
                        returnData = DayOpenSession(elParams);
                        break;
                    case "updateidlemessage":
                    // Both command names share one handler, which forwards the DISPLAY_TEXT value
                    // without an emptiness check.
                    case "lane_close":
                        returnData = UpdateIdleMessage(elParams);
                        break;
                    case "get_entry_code":
                        returnData = GetEntryCode(elParams);
                        break;
                    case "unkown_command":
                        returnData = UnknownCommand();
                        break;
                    case 	"retrieve_version":
                        returnData = GetVersion();
                        break;
                    case "cutover":
                        returnData = EODCutover();
                        break;
                    case "sitetotals":
                        returnData = SiteTotals(elParams);
                        break;
                    case "last_tran":
                        returnData = LastTran();
                        break;
                    case "cancel":
                        returnData = Cancel();
                        break;
                    case "reboot":
                        returnData = Reboot();
                        break;
                    case "status":
                        returnData = Status();
                        break;
                    case "void":
                        returnData = Void(elParams);
                        break;
                    case "saf_query":
                        returnData = SAFQuery();
                        break;
                     case "getpaymentresponseonly":
                        returnData = GetPaymentResponseOnly();
                        break;
                    case "get_last_response":
                        // Reads the stored reply before anything can overwrite it.
                        returnData = GetLastResponse();
                        // Pauses 100 ms before returning; the pause applies only to this command.
                        Thread.Sleep(100);
                        MyLogger.Write("returning from get_last_response" + returnData.Message);
                        // Returning here skips both the parameter save and the LastResponse
                        // update, so repeated get_last_response requests keep returning the same
                        // earlier reply.
                        return returnData;
                    case "initializestatefile":
                        returnData = InitializeStateFile();
                        break;
                    case "cleanstatefile":
                        returnData = CleanStateFile();
                        break;
                    case "closestatefile":
                        returnData = CloseStateFile();
                        break;
                    case "statefilereversal":
                        returnData = StateFileReversal();
                        break;
                    case "publishfailedopen":
                        returnData = PublishFailedOpen(elParams);
                        break;
                    case "getparameters":
                        returnData = GetParams(elParams);
                        break;
                    case "checkforupdates":
                        returnData = AnyUpdates();
                        break;
                    case "updatestatus":
                        returnData = GetUpdateStatus(elParams);
                        break;
                   case "applyupdates":
                        returnData = ApplyUpdates();
                        break;
                    case "sleep":
                        returnData = TimedSleep(elParams);
                        break;
                    case "getposlist":
                        returnData = GetPosList(elParams);
                        break;
                    case "publishmessage":
                        returnData = PublishMessage(elParams);
                        break;
                    case "receivepublishmessage":
                        returnData = ReceivePublishedMessage(elParams);
                        break;
                    case "mobilecutover":
                        returnData = AskForMobileCutover(elParams);
                        break;
                    default:
                        // Any unmatched command text lands here, and the parameter save below
                        // still runs.
                        returnData = UnknownCommand();
                        break;
                }
            }

            // After all command processing save the parameters
            string key = Convert.ToBase64String(_pedComm.MacKey);
            string keyLabel = _pedComm.MacLabel;
            string transctionCounter = _pedComm.TransactionCounter.ToString();
            // Each field is passed as text, for example a counter of 42 is saved as "42".
            PedParameters pedParams = new PedParameters(key, keyLabel, transctionCounter, _pedComm.DestAddress, _log, _myRegister, Persistence);
            pedParams.Save(KeyFileName);

            // Every reply that reaches this point replaces the stored one that GetLastResponse
            // returns.
            LastResponse = returnData.Message.ToString();
            return returnData;
        }
        private CashlessData AskForMobileCutover(XElement Params)
        {
            // TIMEOUT is passed on unchanged, so a missing or non-numeric value reaches the device
            // call as -1.
            int timer = GetIntFromParams(Params, "TIMEOUT");
            string response = _pedComm.SendMobileCutover(timer);
            return new CashlessData
            {
                Topic = "MobileCutoverResult",
                Message = response
            };
        }

        /// <summary>
        /// Waits for text that POSMessageHandler stores from the hub, polling every 100 ms for up
        /// to MAXWAIT seconds.
        /// </summary>
        private CashlessData ReceivePublishedMessage(XElement Params)
        {
            // Get Parameters
            MyLogger.Write("RPS DEBUG top ReceivePublishedMessage");
            // TARGET_POS is read, but the wait below takes any message that POSMessageHandler
            // accepted for this register.
            string targetPos = GetStringFromParams(Params, "TARGET_POS");
            // MAXWAIT is in seconds and becomes a count of 100 ms polls: MAXWAIT 3 gives 30 polls,
            // about 3 seconds. If it is missing it becomes -1 × 10 = -10, so the loop never runs
            // and the reply carries "empty".
            int maxWait = GetIntFromParams(Params, "MAXWAIT") * 10;
            string receivedMessage = "empty";
 
            // Loop till we get one or we time out
            while (receivedMessage == "empty" && maxWait > 0)
            {
                // The sleep comes before the first check, so even a message that is already
                // waiting is returned only after at least 100 ms.
                Thread.Sleep(100);
                maxWait--;
                // Taking the mutex makes the read and the clear below one step relative to the
                // handler's write, so a message cannot land between them and be lost.
                POSMutex.WaitOne();
                if(POSMessage != string.Empty)
                {
                    receivedMessage = POSMessage;
                }

                // The slot is cleared on every poll, whether or not it held text, so each
                // delivered message is consumed by at most one waiting request.
                POSMessage= string.Empty;

                POSMutex.ReleaseMutex();
            }

            CashlessData returnData = new CashlessData();
            returnData.Topic = "ReceivedPublshedMessage";
            // A received message of the literal text "empty" would be indistinguishable from a
            // timeout, because the loop uses that text as its "not yet" marker.
            returnData.Message = string.Format(GenericResponse, receivedMessage);
            MyLogger.Write("RPS DEBUG Bottom ReceivePublishedMessage");
            return returnData;
        }
#region PosMessage
        /// <summary>
        /// Runs when the hub delivers a message. Any failure is caught and logged, so a bad message
        /// never propagates back to the hub.
        /// </summary>
        private void POSMessageHandler(PosMessage message)
        {
            try
            {
                // Malformed XML makes Parse throw, and the catch below only logs it.
                XDocument thisMessage = XDocument.Parse(message.Message);
                // A message with no TARGET element throws a null reference here, which the catch
                // logs.
                string thisRegister = thisMessage.Root.Element("TARGET").Value;
 
                // Both sides are parsed as integers, so "07" and "7" match; a non-numeric TARGET or
                // a null _myRegister makes Int32.Parse throw, which the catch below logs.
                if (Int32.Parse(thisRegister) == Int32.Parse(this._myRegister))
                {
                    XElement elmessage = thisMessage.Root.Element("MESSAGE");
                    // The mutex must be released on every path after WaitOne; the finally block
                    // releases it even when an exception is thrown in between.
                    POSMutex.WaitOne();
                    try
                    {
                    // Plain text content is stored as its Value; when MESSAGE has child elements,
                    // only its last child node is stored, serialized as XML. For example,
                    // <MESSAGE><A/><B>x</B></MESSAGE> stores "<B>x</B>".
                    if (!elmessage.HasElements)
                    {
                        this.POSMessage = elmessage.Value;
                    }
                    else
                    {
                        this.POSMessage = elmessage.LastNode.ToString();
                    }
                   MyLogger.Write("RPS DEBUG [PosMessageHandler] POSMessage = " + this.POSMessage);
                    }
                    finally
                    {
                    POSMutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                MyLogger.Write(MyLogger.LogLevel.Error,"Unable to handle message from POS: " + ex.Message);
            }

        }
#endregion
#region XMLMethods

        /// <summary>
        /// The MESSAGE content is taken by the same text-or-last-node rule that POSMessageHandler
        /// applies on the receiving side.
        /// </summary>
        private CashlessData PublishMessage(XElement Params)
        {
             string targetPOS = GetStringFromParams(Params, "TARGET_POS");
            string mesageToPublish = string.Empty;

           // The null-conditional operator leaves msgEl null when PARAMETERS is absent, and the
           // message then goes out as an empty string.
           XElement msgEl =  Params?.Element("MESSAGE");
            if (msgEl != null)
            {
                if (!msgEl.HasElements)
                {
                    mesageToPublish = msgEl.Value;
                }
                else
                {
                    mesageToPublish = msgEl.LastNode.ToString();
                }
            }
           MyLogger.Write("RPS DEBUG [PublishMesage] mesageToPublish = " + mesageToPublish);
            return new CashlessData
            {
                Topic = "PublishMessage",
                Message = _pedComm.PublishMessageToPOS(targetPOS, mesageToPublish).ToString()
            };
        }
        private CashlessData GetPosList(XElement Params)
        {
            // The WAY_URL value is forwarded as-is, and an empty string when it is absent.
            string targetUrl = GetStringFromParams(Params, "WAY_URL");

            return new CashlessData
            {
                Topic = "GetPosList",
                Message = _pedComm.PosList(targetUrl).ToString()
            };
        }

        private CashlessData TimedSleep(XElement Params)
        {
            int mseconds = GetIntFromParams(Params, "MSECONDS");
            // Only positive values sleep, so a missing, zero, negative or non-numeric MSECONDS
            // returns immediately with the same success reply.
            if (mseconds > 0)
            {
                Thread.Sleep(mseconds);
            }
            return new CashlessData
            {
                Topic = "TimedSleep",
                Message = new StringBuilder("<RESPONSE><TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS><RESULT_CODE>-1</RESULT_CODE><RESPONSE_TEXT></RESPONSE_TEXT></RESPONSE>").ToString()
            };
        }
        private CashlessData GetUpdateStatus(XElement Params)
        {
            // DELAY is forwarded unchanged, so a missing value reaches the device call as -1.
            int delay = GetIntFromParams(Params, "DELAY");

            return new CashlessData
            {
                Topic = "GetUpdateStatus",
                Message = _pedComm.CheckUpdateStatus(delay).ToString()
            };
        }
        private CashlessData ApplyUpdates()
        {

            return new CashlessData
            {
                Topic = "ApplyUpdates",
                Message = _pedComm.ApplyPEDUpdate().ToString()
            };
        }
        private CashlessData PublishFailedOpen(XElement Params)
        {
            // None of the three values is checked for emptiness; absent ones reach the device call
            // as empty strings.
            string lane = GetStringFromParams(Params, "LANENUMBER");
            string store = GetStringFromParams(Params, "STORENUMBER");
            string date = GetStringFromParams(Params, "BUSINESSDATE");

            return new CashlessData
            {
                Topic = "PublishFailedOpen",
                Message = _pedComm.PublishFailedOpen(lane,store, date)
            };
        }
        private CashlessData GetParams(XElement Params)
        {
            // LIMITS is forwarded as-is, and an empty string when it is absent.
            string limits = GetStringFromParams(Params, "LIMITS");

            return new CashlessData
            {
                Topic = "GetParams",
                Message = _pedComm.GetPEDParameters(limits).ToString()
            };
        }

        private CashlessData StateFileReversal()
        {

            // State-file commands take no parameters; each returns the device call's result as
            // text under its own topic.
            return new CashlessData
            {
                Topic = "StateFileReversal",
                Message = _pedComm.StateFileReversal().ToString()
            };
        }
        private CashlessData InitializeStateFile()
        {

            return new CashlessData
            {
                Topic = "InitializeStateFile",
                Message = _pedComm.InitalizeStateFile().ToString()
            };
        }

		
        private CashlessData CleanStateFile()
        {

            return new CashlessData
            {
                Topic = "CloseStateFile",
                Message = _pedComm.CleanStateFile().ToString()
            };
        }

        private CashlessData CloseStateFile()
        { 
          return new CashlessData
            {
                Topic = "CloseStateFile",
                Message = _pedComm.CloseStateFile().ToString()
            };
        }

        private CashlessData WrongRegister(string requestedRegister, string thisRegister)
        {
            // Topic is CommandReply, unlike the command-specific topics that the handlers use.
            CashlessData returnData = new CashlessData();
            returnData.Topic = "CommandReply";
            returnData.Message = WrongResiterError;
            // The log carries both register values as text, before any parsing.
            MyLogger.Write(MyLogger.LogLevel.Error,"Wrong register request came from " + requestedRegister + " this instance will only serve register " + thisRegister);
            return returnData;
        }

        private CashlessData GetLastResponse()
        {
            // Returns null as the message if no reply has been stored yet since construction.
            return new CashlessData
            {
                Topic = "GetLastResponse",
                Message = LastResponse
            };
        }
        private CashlessData GetPaymentResponseOnly()
        {
            return new CashlessData
            {
                Topic = "PaymentResponseOnly",
                Message = _pedComm.PaymentResponseOnly().ToString()
            };
        }
        private CashlessData GetEntryCode(XElement Params)
        {
            CashlessData returnData = new CashlessData();
            // An empty CODE is forwarded to GetPairingCode without a check.
            string code = GetStringFromParams(Params, "CODE");
            returnData.Topic = "EntryCode";
            returnData.Message = _pedComm.GetPairingCode(code).ToString();
            return returnData;
        }

        private CashlessData SAFQuery()
        {
            // The device's reply document is reduced by SlenderizeResult to four fields before it
            // is returned.
            return new CashlessData
            {
                Topic = "SAFQueryReply",
                Message = SlenderizeResult(_pedComm.SAFQuery())
            };
        }

        private CashlessData Cancel()
        {
            return new CashlessData
            {
                Topic = "CancelReply",
                Message = _pedComm.CancelCommand().ToString()
            };
        }
        private CashlessData Reboot()
        {
            return new CashlessData
            {
                Topic = "RebootReply",
                Message = _pedComm.Reboot().ToString()
            };
        }

        private CashlessData AnyUpdates()
        {
            return new CashlessData
            {
                Topic = "AnyUpdates",
                Message = _pedComm.CheckForUpdates().ToString()
            };
        }
        private CashlessData Status()
        {
            return new CashlessData()
            {
                Topic = "StatusReply",
                Message = _pedComm.Status().ToString()
            };
        }

        private CashlessData UnknownCommand()
        {
            return new CashlessData()
            {
                Topic = "DataReply",
                Message = UnknownCommandError
            };
        }

        private CashlessData TestMac()
        {
            return new CashlessData
            {
                Topic = "TestmacResult",
                Message = _pedComm.TestMac().ToString()
            };
        }

        private CashlessData LastTran()
        {
            return new CashlessData
            {
                Topic = "LastTranResult",
                Message = _pedComm.LastTransaction().ToString()
            };
        }

        private CashlessData GetVersion()
        {
            return new CashlessData
            {
                Topic = "VersionResult",
                Message = _pedComm.Version(15000).ToString()
            };

        }

        private CashlessData Void(XElement Params)
        {
            CashlessData returnData = new CashlessData();
            string paymentType = GetStringFromParams(Params, "PAYMENT_TYPE");
            string CTROUTD = GetStringFromParams(Params, "CTROUTD");
            returnData.Topic = "VoidResult";

            // Both PAYMENT_TYPE and CTROUTD are required; if either is empty, no device call is
            // made.
            if (paymentType != string.Empty && CTROUTD != string.Empty)
            {
                returnData.Message = _pedComm.Void(paymentType, CTROUTD).ToString();
            }
            else
            {
                returnData.Message = MissingParamError;
            }
            return returnData;
        }

        /// <summary>
        /// For the unpair command
        /// </summary>
        /// <param name="Params">The element holding the parameters</param>
        /// <returns>the unpair result</returns>
        private CashlessData UnPairCommand(XElement Params)
        {
            // CODE is forwarded even when empty; this command has no required-parameter check.
            CashlessData returnData = new CashlessData();
            string code = GetStringFromParams(Params, "CODE");
            returnData.Topic = "UnPairResult";
            returnData.Message = _pedComm.UnRegisterPOS(code).ToString();
            return returnData;
        }

        private CashlessData PairCommand(XElement Params)
        {
            CashlessData returnData = new CashlessData();
            string code = GetStringFromParams(Params, "CODE");
            string ipAddress = GetStringFromParams(Params, "IPADDRESS");
            returnData.Topic = "PedPairResult";
            // Pairing needs both CODE and IPADDRESS. The pairing call's string result is used
            // directly as the message.
            if (ipAddress != string.Empty && code != string.Empty)
            {
                returnData.Message = _pedComm.PairToPed(code, ipAddress);
            }
            else
            {
                returnData.Message = MissingParamError;
            }

            return returnData;
        }

        private CashlessData DayOpenSession(XElement Params)
        {
            CashlessData returnData = new CashlessData();
            string storeNumber = GetStringFromParams(Params, "STORENUMBER");
            string lane = GetStringFromParams(Params, "LANENUMBER");
            string businessDate = GetStringFromParams(Params, "BUSINESSDATE");
            // TIMEOUT is optional: -1, meaning missing, non-numeric or literally -1, becomes the
            // default of 75000 below.
            int timeOut = GetIntFromParams(Params, "TIMEOUT");

            returnData.Topic = "SessionStartResult";
            // STORENUMBER, LANENUMBER and BUSINESSDATE must all be non-empty, otherwise
            // MissingParamError is returned and the device is not called.
            if (storeNumber != string.Empty && lane != string.Empty && businessDate != string.Empty)
            {
                if (timeOut == -1)
                {
                    returnData.Message = _pedComm.OpenDaySession(storeNumber, lane, businessDate, 75000).ToString();
                }
                else
                {
                    returnData.Message = _pedComm.OpenDaySession(storeNumber, lane, businessDate, timeOut).ToString();
                }
            }
            else
            {
                returnData.Message = MissingParamError;
            }
            return returnData;

        }
        private CashlessData StartSessionCommand(XElement Params)
        {
            CashlessData returnData = new CashlessData();
            string storeNumber = GetStringFromParams(Params, "STORENUMBER");
            string lane = GetStringFromParams(Params, "LANENUMBER");
            int timeOut = GetIntFromParams(Params, "TIMEOUT");
            int swipeAhead = GetIntFromParams(Params, "SWIPE_AHEAD");
            // FAST_RETURN defaults to false when it is absent or not a boolean literal.
            bool fastReturn = GetBoolFromParams(Params, "FAST_RETURN");

            // A missing TIMEOUT defaults to 3000; any other value, including other negatives such
            // as -5, is passed through unchanged.
            if (timeOut == -1)
            {
                timeOut = 3000;
            }

            // A missing SWIPE_AHEAD defaults to 1.
            if (swipeAhead == -1)
            {
                swipeAhead = 1;
            }

            returnData.Topic = "SessionStartResult";
            // Store and lane numbers are required; a timeout or swipe-ahead value alone is not
            // enough to start a session.
            if (storeNumber != string.Empty && lane != string.Empty)
            {
                returnData.Message = _pedComm.StartSession(storeNumber, lane, timeOut, fastReturn, swipeAhead).ToString();
            }
            else
            {
                returnData.Message = MissingParamError;
            }
            return returnData;

        }

        private CashlessData UpdateIdleMessage(XElement Params)
        {
            // DISPLAY_TEXT is forwarded even when empty.
            string displayString = GetStringFromParams(Params, "DISPLAY_TEXT");

            return new CashlessData
            {
                Topic = "UpdateIdleMessageResult",
                Message = _pedComm.UpdateIdleMessage(displayString).ToString()
            };

        }

        private CashlessData StopSessionCommand(XElement Params)
        {
            int timeOut = GetIntFromParams(Params, "TIMEOUT");

            CashlessData returnData = new CashlessData();
            returnData.Topic = "StopSessionResult";
            // Without TIMEOUT the stop call uses 5000.
            if (timeOut == -1)
            {
                returnData.Message = _pedComm.StopSession(5000).ToString();
            }
            else
            {
                returnData.Message = _pedComm.StopSession(timeOut).ToString();
            }
            return returnData;
        }

        private CashlessData PaymentRequestCommand(XElement Params)
        {
            CashlessData returnData = new CashlessData();
            string amount = GetStringFromParams(Params, "AMOUNT");
            // ALLOW_DUP must be a boolean literal such as "true" to enable duplicates; any other
            // or missing value gives false.
            bool allowDuplicate = GetBoolFromParams(Params, "ALLOW_DUP");

            returnData.Topic = "PaymentRequestResult";
            // AMOUNT is forwarded as text and is not parsed or range-checked here; only its
            // presence is required.
            if (amount != string.Empty)
            {
                returnData.Message = _pedComm.PaymentRequest(amount, allowDuplicate).ToString();
            }
            else
            {
                returnData.Message = MissingParamError;
            }
            return returnData;
        }

        private CashlessData CreditRequestCommand(XElement Params)
        {
            CashlessData returnData = new CashlessData();
            string amount = GetStringFromParams(Params, "AMOUNT");

            returnData.Topic = "CreditRequestResult";
            // As with payments, only a non-empty AMOUNT is required before the device call.
            if (amount != string.Empty)
            {
                returnData.Message = _pedComm.CreditRequest(amount).ToString();
            }
            else
            {
                returnData.Message = MissingParamError;
            }
            return returnData;
        }

        private CashlessData GiftCardActivateCommand(XElement Params)
        {
            CashlessData returnData = new CashlessData();
            string amount = GetStringFromParams(Params, "AMOUNT");

            returnData.Topic = "GCActivateResult";
            // A non-empty AMOUNT is the sole precondition for activation.
            if (amount != string.Empty)
            {
                returnData.Message = _pedComm.GiftCardActivate(amount).ToString();
            }
            else
            {
                returnData.Message = MissingParamError;
            }
            return returnData;
        }

        private CashlessData GiftCardAddCommand(XElement Params)
        {
            CashlessData returnData = new CashlessData();
            string amount = GetStringFromParams(Params, "AMOUNT");

            returnData.Topic = "GCAddResult";
            // A non-empty AMOUNT is the sole precondition for adding value.
            if (amount != string.Empty)
            {
                returnData.Message = _pedComm.GiftCardAddTo(amount).ToString();
            }
            else
            {
                returnData.Message = MissingParamError;
            }
            return returnData;
        }

        private CashlessData GiftCardBalanceCommand()
        {
            // Balance and cash-out take no parameters and return the device result as text.
            return new CashlessData
            {
                Topic = "GiftCardBalanceResult",
                Message = _pedComm.GiftCardGetBalance().ToString()
            };
        }

        private CashlessData GiftCardCashOutCommand()
        {
            return new CashlessData
            {
                Topic = "GiftCardCashOutResult",
                Message = _pedComm.GiftCardCashOut().ToString()
            };
        }

        private CashlessData SetTimeCommand(XElement Params)
        {
            CashlessData returnData = new CashlessData();
            string dateTime = GetStringFromParams(Params, "DATETIME");
            int timeOut = GetIntFromParams(Params, "TIMEOUT");

            returnData.Topic = "SetTimeResult";
            // DATETIME is required and forwarded as text without format checking; TIMEOUT defaults
            // to 75000 when it is missing.
            if (dateTime != string.Empty)
            {
                if (timeOut == -1)
                {
                    returnData.Message = _pedComm.SetDateTime(dateTime, 75000).ToString();
                }
                else
                {
                    returnData.Message = _pedComm.SetDateTime(dateTime, timeOut).ToString();
                }
            }
            else
            {
                returnData.Message = MissingParamError;
            }
            return returnData;
        }

        private CashlessData LaneClosed(XElement Params)
        {
            CashlessData returnData = new CashlessData();
            string idleText = GetStringFromParams(Params, "DISPLAY_TEXT");

            returnData.Topic = "LaneClosedResult";
            // Unlike UpdateIdleMessage, this handler rejects an empty DISPLAY_TEXT with
            // MissingParamError before calling the device.
            if (idleText != string.Empty)
            {
                returnData.Message = _pedComm.UpdateIdleMessage(idleText).ToString();
            }
            else
            {
                returnData.Message = MissingParamError;
            }
            return returnData;
        }

        private CashlessData EODCutover()
        {
            return new CashlessData
            {
                Topic = "EODCutoverResponse",
                Message = SlenderizeResult(_pedComm.EODCutover())
            };
        }

        private CashlessData SiteTotals(XElement Params)
        {
            CashlessData returnData = new CashlessData();
            int timeOut = GetIntFromParams(Params, "TIMEOUT");
            returnData.Topic = "SiteTotalsResponse";
            // A missing TIMEOUT gives 75000; the totals document is then compacted like the
            // cutover reply.
            if (timeOut == -1)
            {
                returnData.Message = SlenderizeResult(_pedComm.SiteTotals(75000));
            }
            else
            {
                returnData.Message = SlenderizeResult(_pedComm.SiteTotals(timeOut));
            }
            return returnData;
        }
#endregion XMLMethods

#region UtilityMethods

        /// <summary>
        /// The ugly method to slenderize the date being returned from the pinpads
        /// </summary>
        /// <param name="incoming">the xdocument read from a pinpad</param>
        /// <returns>a string of slender xml</returns>
        private string SlenderizeResult(XDocument incoming)
        {
            string repose = string.Empty;
            // Each field comes through GetStringFromDoc, so a missing element, a missing root or a
            // null document yields "" rather than an exception.
            string response_text = GetStringFromDoc(incoming, "RESPONSE_TEXT");
            string result = GetStringFromDoc(incoming, "RESULT");
            string result_code = GetStringFromDoc(incoming, "RESULT_CODE");
            string termination_status = GetStringFromDoc(incoming, "TERMINATION_STATUS");
            try
            {
                using (StringWriter uStringWriter = new StringWriter())
                {
                    using (XmlWriter xmlWriter = XmlWriter.Create(uStringWriter, this._writerSettings))
                    {
                        // WriteStartDocument emits nothing visible, because the settings omit the
                        // XML declaration.
                        xmlWriter.WriteStartDocument();
                        xmlWriter.WriteStartElement("RESPONSE");
                        // The fields are always written in this fixed order, with empty elements
                        // for missing values. For example, an input with RESULT "OK" and
                        // RESULT_CODE "5" and no other fields gives <RESPONSE><RESPONSE_TEXT
                        // /><RESULT>OK</RESULT><RESULT_CODE>5</RESULT_CODE><TERMINATION_STATUS
                        // /></RESPONSE>, and all other incoming elements are dropped.
                        xmlWriter.WriteElementString("RESPONSE_TEXT", response_text);
                        xmlWriter.WriteElementString("RESULT", result);
                        xmlWriter.WriteElementString("RESULT_CODE", result_code);
                        xmlWriter.WriteElementString("TERMINATION_STATUS", termination_status);
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndDocument();
                        xmlWriter.Flush();
                    }
                    // The string is read only after the inner using block has disposed the
                    // XmlWriter, so all output has been flushed into the StringWriter.
                    repose = uStringWriter.ToString();
                }
            }
            catch (System.Exception)
            {
                repose = SlenderizeError;
            }

            return repose;
        }

        /// <summary>
        /// The method to get a string out of an XDoc
        /// </summary>
        /// <param name="sourceDoc">the source xdoc</param>
        /// <param name="elementName">the element name to find</param>
        /// <returns>the sting found or empty if not found</returns>
        private string GetStringFromDoc(XDocument sourceDoc, string elementName)
        {
            string returnString;
            try
            {
                // Only direct children of the root are searched, so a field nested deeper is
                // treated as missing.
                returnString = sourceDoc.Root.Element(elementName).Value;
            }
            catch
            {
                // The catch-all turns a null document, a null root or an absent element into an
                // empty string.
                returnString = "";
            }
            return returnString;
        }

        /// <summary>
        /// The method to get an integer from XmlNode
        /// </summary>
        /// <param name="Params">the parameters node</param>
        /// <param name="elementName">the desried element name</param>
        /// <returns>the int value found or -1 if not found</returns>
        private int GetIntFromParams(XElement Params, string elementName)
        {
            // -1 means "not supplied". Callers cannot tell a missing element from non-numeric text
            // or an explicit "-1", and each of these triggers the same default.
            int number = -1;
            if (Params != null && elementName != null)
            {
                XElement el = Params.Element(elementName);
                if (el != null)
                {
                    try
                    {
                        // int.Parse accepts an optional sign and surrounding whitespace: " 12 "
                        // gives 12, while "12.5", "abc" and out-of-range values throw and become
                        // -1.
                        number = int.Parse(el.Value);
                    }
                    catch
                    {
                        number = -1;
                    }
                }
            }
            return number;
        }

        /// <summary>
        /// The method to get a string from XmlNode
        /// </summary>
        /// <param name="Params">the parameters node</param>
        /// <param name="elementName">the desried element name</param>
        /// <returns>the string value or empty if not found</returns>
        private string GetStringFromParams(XElement Params, string elementName)
        {
            string aString = string.Empty;
            if (Params != null && elementName != null)
            {
                XElement el = Params.Element(elementName);
                if (el != null)
                {
                    // An element that is present but empty returns "", which callers treat the
                    // same as absent.
                    aString = el.Value;
                }
            }
            return aString;
        }

        private bool GetBoolFromParams(XElement Params, string elementName)
        {
            bool aBool = false;
            if (Params != null && elementName != null)
            {
                XElement el = Params.Element(elementName);
                if (el != null)
                {
                    try
                    {
                        // bool.Parse accepts only "true" or "false", ignoring case and surrounding
                        // whitespace. Values such as "1" or "yes" throw and fall back to false.
                        aBool = bool.Parse(el.Value);
                    }
                    catch
                    {
                        aBool = false;
                    }
                }
            }
            return aBool;
        }
#endregion UtilityMethods
    }
}
