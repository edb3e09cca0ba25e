/*
 * Simulates the XML side of a payment terminal on a TCP port. ReceiveMessage turns socket bytes
 * into an XDocument. GetResult decrypts an ETRANSACTION PAYLOAD if there is one, and
 * ComposeResponse then routes on FUNCTION_TYPE and COMMAND to handlers that fill fixed reply
 * templates. The handlers share three things: a PedStatus whose flags are read under a lock object
 * supplied by the creator, one in-memory gift card whose balance is echoed into a text box, and
 * the last approved capture, kept for VOID. Encrypted requests are read with the AES key in
 * MacKey, which the constructor loads and REGISTER_ENCRYPTION replaces and saves.
 */
using System;
using System.Xml.Linq;
using System.Net.Sockets;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using System.Text;
using System.Security.Cryptography;

namespace PedSim
{
    /// <summary>
    /// Besides ResetArchCard and the public ArchCard field, the two overrides are the entry points;
    /// every private method below is reached from GetResult through ComposeResponse.
    /// </summary>
    public class PrimaryCommands : PortListener
    {
        /// <summary>
        /// Canned reply used by every handler that checks UserCancel, so capture, balance, reload,
        /// activate and close-out all report a customer cancel in the same way.
        /// </summary>
        private const string CustomerCancelled = "<RESPONSE><RESPONSE_TEXT>Cancelled by CUSTOMER</RESPONSE_TEXT><RESULT>CANCELLED</RESULT>" + 
                                                 "<RESULT_CODE>59001</RESULT_CODE><TERMINATION_STATUS>FAILURE</TERMINATION_STATUS><COUNTER>1024</COUNTER></RESPONSE>";

        /// <summary>
        /// The single gift card that every gift command acts on; handlers that change its Amount
        /// directly copy the new value into tbGiftCardValue afterwards.
        /// </summary>
        public GiftCard ArchCard = new GiftCard(1);
        /// <summary>
        /// Written only by approved captures in RequestPayment and read by TransactionVoid, so a
        /// VOID refers to the most recent approved capture, never to a credit, reload or
        /// activation.
        /// </summary>
        private LastPayment lastTransaction = new LastPayment();

        /// <summary>
        /// Raw AES key bytes; DecryptResponse uses at most the first 16 of them. RegisterEncryption
        /// replaces the array and UNREGISTER overwrites it in place.
        /// </summary>
        private byte[] MacKey;
        private PedStatus cashlessStatus;
        /// <summary>
        /// Lock shared with whatever else holds the same PedStatus; GCActivate, GCReload,
        /// GCCloseOut and RequestPayment also change ArchCard while holding it.
        /// </summary>
        private object LockObject;
        private PedParameters pedParams; 
        /// <summary>
        /// Path handed to pedParams.Save whenever the key changes, so registration and
        /// unregistration are written to the parameters file.
        /// </summary>
        private string PedParamFileName;
        /// <summary>
        /// Text box showing the gift card balance, written by the request-handling code after
        /// activation, reload, gift capture and gift void.
        /// </summary>
        private System.Windows.Forms.TextBox tbGiftCardValue = null;

        /// <summary>
        /// The stored MacKey is decoded from Base64 at construction, so a malformed value makes the
        /// constructor throw rather than failing on the first encrypted request.
        /// </summary>
        public PrimaryCommands(int portNumber, PedParameters pedParameters, PedStatus status, string pedParamFileName, 
                               object lockObject, System.Windows.Forms.TextBox pGiftCardValue) : base(portNumber)
        {
            pedParams = pedParameters;
            MacKey = Convert.FromBase64String(pedParameters.MacKey);
            cashlessStatus = status;
            PedParamFileName = pedParamFileName;
            LockObject = lockObject;            
            tbGiftCardValue = pGiftCardValue;
        }

        /// <summary>
        /// Reads the request in chunks of up to 4096 bytes until nothing more is buffered, decodes
        /// them as ASCII and parses the result as XML. Any failure, including an empty read, yields
        /// the parsed badXmlReceived text instead of an exception.
        /// </summary>
        public override XDocument ReceiveMessage(Socket listenSocket)
        {
            var responseText = string.Empty;

            var bytes = new Byte[4096];

            NetworkStream stream = new NetworkStream(listenSocket);
            StringBuilder myCompleteMessage = new StringBuilder();

            XDocument request;

            try
            {
                int numberOfBytesRead = 0;
    
                do
                {
                    // Read waits for at least one byte. The loop ends as soon as DataAvailable
                    // reports nothing further buffered, so the whole request has to have arrived
                    // by then for the parse below to succeed.
                    numberOfBytesRead = stream.Read(bytes, 0, bytes.Length);
                    myCompleteMessage.AppendFormat("{0}", Encoding.ASCII.GetString(bytes, 0, numberOfBytesRead));
                }
                while (stream.DataAvailable);
                
                var workingMessage = myCompleteMessage.ToString();

                // Encoding.ASCII turns every byte above 0x7F into '?', so a non-ASCII prefix such
                // as a UTF-8 byte-order mark arrives as leading '?' characters, which are dropped
                // before parsing. An empty or all-'?' message throws IndexOutOfRangeException here
                // and is handled by the catch.
                while (workingMessage[0] == '?')
                {
                    workingMessage = workingMessage.Remove(0, 1);
                }

                request = XDocument.Parse(workingMessage);
            }
            catch (Exception)
            {
                // The fixed badXmlReceived text is parsed in place of the request, so a malformed
                // or unreadable request still yields a document for GetResult.
                request = XDocument.Parse(badXmlReceived);
            }

            return request;
        }

        /// <summary>
        /// An ETRANSACTION root means the real command is Base64 AES ciphertext inside PAYLOAD. Any
        /// other root is serialised back to text, so ComposeResponse always receives a string to
        /// parse.
        /// </summary>
        public override string GetResult(XDocument request)
        {
            var commandText = unknownError;

            if (request.Root.Name == "ETRANSACTION")
            {
                var encryptedElement = request.Root.Element("PAYLOAD");

                // Without PAYLOAD, commandText stays the unknownError text and ComposeResponse
                // parses that instead. A payload that fails to decrypt comes back as an empty
                // string, which fails to parse and is answered with badXmlReceived.
                if (encryptedElement != null)
                {
                    commandText = DecryptResponse(encryptedElement.Value);
                }
            }
            else
            {
                commandText = request.ToString();
            }

            var result = ComposeResponse(commandText);

            return result;
        }

        /// <summary>
        /// Lets outside callers reset the card that all gift commands work on.
        /// </summary>
        public void ResetArchCard()
        {
            ArchCard.Reset();
        }

        /// <summary>
        /// Parses commandText, requires a TRANSACTION root and routes on FUNCTION_TYPE. The try
        /// around the dispatch also catches exceptions thrown inside every handler, so a missing
        /// COMMAND, an unparsable amount or a failed key operation all come back as badXmlReceived
        /// instead of reaching the listener.
        /// </summary>
        private string ComposeResponse(string commandText)
        {
            string commandResult = unknownError;

            PrineVel.LogMgr_Custom.LogMessageDebug(" [ComposeResponse] commandText = " + commandText);

            // The busy check runs before any parsing, so while DeviceBusy is set every request,
            // valid or not, gets deviceIsBusy. Only this flag read is locked; the handler chosen
            // below runs after the lock is released.
            lock (LockObject)
            {
                if (cashlessStatus.DeviceBusy)
                {
                    return deviceIsBusy;
                }
            }

            try
            {
                var xdocCommand = XDocument.Parse(commandText);

                if(xdocCommand.Root.Name == "TRANSACTION")
                {
                    // function is null when FUNCTION_TYPE is absent; the Value read below then
                    // throws NullReferenceException, which the catch turns into badXmlReceived.
                    XElement function = xdocCommand.Root.Element("FUNCTION_TYPE");

                    // The match is exact and case-sensitive; an unlisted value falls through every
                    // branch and leaves commandResult as unknownError.
                    if(function.Value == "SECURITY")
                    {
                        commandResult = ProcessSecurity(xdocCommand.Root);
                    }
                    else if (function.Value == "SESSION")
                    {
                        commandResult = ProcessSession(xdocCommand.Root);
                    }
                    else if(function.Value == "PAYMENT")
                    {
                        commandResult = ProcessPayment(xdocCommand.Root);
                    }
                    else if (function.Value == "ADMIN")
                    {
                        commandResult = ProcessAdmin(xdocCommand.Root);
                    }
                    else if (function.Value == "DEVICE")
                    {
                        commandResult = ProcessDevice(xdocCommand.Root);
                    }
                    else if (function.Value == "SAF")
                    {
                        commandResult = ProcessSAF(xdocCommand.Root);
                    }
                }            
                else
                {
                    // A well-formed document with any other root is rejected the same way as
                    // unparsable text.
                    commandResult = badXmlReceived;
                }                
            }
            catch
            {
                commandResult = badXmlReceived;
            }
       
            return commandResult;
        }

        /// <summary>
        /// VERSION gets a fixed reply and GET_PARM goes to GetParameters; any other COMMAND returns
        /// unknownError, and a missing COMMAND throws into the ComposeResponse catch.
        /// </summary>
        private string ProcessDevice(XElement function)
        {
            string response = unknownError;

            XElement command = function.Element("COMMAND");

            if (command.Value == "VERSION")
            {
                response = "<RESPONSE><RESPONSE_TEXT>Version Information Captured</RESPONSE_TEXT><RESULT>OK</RESULT>" +
                          "<RESULT_CODE>-1</RESULT_CODE><TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS><COUNTER>12101</COUNTER>" +
                          "<VERSION_INFO>QUAVIREX Simulator.  Better than the real thing</VERSION_INFO></RESPONSE>";
                
            }
            else if (command.Value == "GET_PARM")
            {
                response = GetParameters(function);
            }
            
            return response;
        }

        /// <summary>
        /// Only QUERY is understood, and it always reports no records and a 0.00 total; other
        /// commands return unknownError.
        /// </summary>
        private string ProcessSAF(XElement function)
        {
            string response = unknownError;

            XElement command = function.Element("COMMAND");

            if (command.Value == "QUERY")
            {
                response = "<RESPONSE><RESPONSE_TEXT>0 SAF RECORDS FOUND</RESPONSE_TEXT><RESULT>OK</RESULT><RESULT_CODE>-1</RESULT_CODE>" +
                           "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS><COUNTER>1971</COUNTER><RECORD_COUNT>0</RECORD_COUNT>" +
                           "<TOTAL_AMOUNT>0.00</TOTAL_AMOUNT><RECORDS></RECORDS></RESPONSE>";
            }

            return response;
        }

        /// <summary>
        /// SETTIME changes no clock and only echoes the local time in TIME. LANE_CLOSED is
        /// acknowledged without touching state. APPLYUPDATES answers from
        /// cashlessStatus.UpdateAvailable and the request's FLAG.
        /// </summary>
        private string ProcessAdmin(XElement function)
        {
            string response = unknownError;

            DateTime now = DateTime.Now;
            // yyyyMMddhhmmss gives 14 digits; hh is the hour on a 12-hour clock, so 14:05:09 puts
            // 02 in the hour slot.
            string formattedTimestamp = String.Format("{0:yyyyMMddhhmmss}", now);

            XElement command = function.Element("COMMAND");

            if (command.Value == "SETTIME")
            {
                response = "<RESPONSE><RESPONSE_TEXT>SUCCESS</RESPONSE_TEXT><RESULT>OK</RESULT><RESULT_CODE>-1</RESULT_CODE>" +
                           "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS><COUNTER>12099</COUNTER><TIME>" + formattedTimestamp + "</TIME></RESPONSE>";
            }
            else if (command.Value == "LANE_CLOSED")
            {
                response = "<RESPONSE><RESPONSE_TEXT>Lane Closed</RESPONSE_TEXT><RESULT>OK</RESULT><RESULT_CODE>-1</RESULT_CODE>" +
                           "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS><COUNTER>12104</COUNTER></RESPONSE>";
            }
            else if (command.Value == "APPLYUPDATES")
            {
                var approveUpdate = false;

                // FLAG is optional; only the exact text 1 approves, so 0, true, an empty element
                // or a missing one all count as a refusal.
                var element = function.Element("FLAG");
                if (element != null)
                {
                    approveUpdate = element.Value == "1" ? true : false;
                }
                
                // Without an available update the reply is an error whatever FLAG says; with one,
                // approval and refusal both report success and differ only in RESPONSE_TEXT.
                if (cashlessStatus.UpdateAvailable)
                {
                    if(approveUpdate)
                    {
                        response = "<RESPONSE><RESPONSE_TEXT>Updates Approved</RESPONSE_TEXT><RESULT>OK</RESULT><RESULT_CODE>-1</RESULT_CODE>" +
                                   "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS><COUNTER>1</COUNTER></RESPONSE>";
                    }
                    else
                    {
                        response = "<RESPONSE><RESPONSE_TEXT>POS DECLINED UPDATES</RESPONSE_TEXT><RESULT>OK</RESULT><RESULT_CODE>-1</RESULT_CODE>" +
                                   "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS><COUNTER>1</COUNTER></RESPONSE>";
                    }                    
                }
                else
                {
                    response = "<RESPONSE><RESPONSE_TEXT>No Updates Available on Terminal to Apply</RESPONSE_TEXT><RESULT>ERROR</RESULT>" +
                               "<RESULT_CODE>59052</RESULT_CODE><TERMINATION_STATUS>FAILURE</TERMINATION_STATUS><COUNTER>1</COUNTER></RESPONSE>";
                }
            }

            return response;
        }

        /// <summary>
        /// Splits PARAM on '|' and answers each known name with a fixed value, rejoined with '|'.
        /// The separator is added before the switch, so an unknown name after the first leaves an
        /// empty slot: transactionfloorlimit|foo|dayslimit gives
        /// transactionfloorlimit=30||dayslimit=1. An unknown first name leaves nothing. A missing
        /// PARAM throws inside the try and yields an empty PARAM with SUCCESS status.
        /// </summary>
        private string GetParameters(XElement function)
        {
            string response = unknownError;

            var params_str = string.Empty;

            try
            {
                var param = function.Element("PARAM");
                var paramString = param.Value;

                var paramList = paramString.Split('|');

                foreach (string p in paramList)
                {
                    if (params_str.Length > 0)
                    {
                        params_str = params_str + "|";
                    }

                    switch (p)
                    {
                        case "transactionfloorlimit":
                            params_str = params_str + "transactionfloorlimit=30";
                            break;

                        case "totalfloorlimit":
                            params_str = params_str + "totalfloorlimit=5000";
                            break;

                        case "dayslimit":
                            params_str = params_str + "dayslimit=1";
                            break;
                    }
                }
            }
            catch
            {
                params_str = string.Empty;
            }

            response = "<RESPONSE><TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS><COUNTER>1</COUNTER><RESULT_CODE>-1</RESULT_CODE><RESULT>OK</RESULT><PARAM>" + params_str + "</PARAM></RESPONSE>";

            return response;
        }

        /// <summary>
        /// CAPTURE goes to RequestPayment, the gift-card commands to the GC methods, VOID to
        /// TransactionVoid and CREDIT to Credit; an unlisted COMMAND returns unknownError.
        /// </summary>
        private string ProcessPayment(XElement function)
        {
            string response = unknownError;

            XElement command = function.Element("COMMAND");

            if (command.Value == "CAPTURE")
            {
                response = RequestPayment(function);
            }
            else if (command.Value == "ACTIVATE")
            {
                response = GCActivate(function);
            }
            else if (command.Value == "ADD_VALUE")
            {
                // Reload card
                response = GCReload(function);
            }
            else if (command.Value == "BALANCE")
            {
                response = GCGetBalance(function);
            }
            else if (command.Value == "GIFT_CLOSE")
            {
                response = GCCloseOut(function);
            }
            else if (command.Value == "VOID")
            {
                response = TransactionVoid(function);
            }
            else if (command.Value == "CREDIT")
            {
                response = Credit(function);
            }

            return response;
        }

        /// <summary>
        /// Builds a credit reply from the active card in cashlessStatus. A gift card in use is
        /// rejected before approval mode is looked at. Approval mode gives an approval filled with
        /// the request amount and card details; otherwise a fixed decline is returned. Unlike
        /// RequestPayment it leaves lastTransaction and ArchCard alone and does not check
        /// UserCancel.
        /// </summary>
        private string Credit(XElement function)
        {
            string response = unknownError;

            DateTime now = DateTime.Now;
            string formattedTime = String.Format("{0:hh:mm:dd}", now);
            string formattedDate = String.Format("{0:yyyy.MM.dd}", now);

            // TRANS_AMOUNT is copied as text, not parsed, so a missing element puts an empty
            // APPROVED_AMOUNT in the approval.
            string amount = GetStringValue(function, "TRANS_AMOUNT");

            string resultTemplateGiftDecline = "<RESPONSE><RESPONSE_TEXT>Payment Type(GIFT) is NOT Supported For This Command</RESPONSE_TEXT>" +
                                "<RESULT>ERROR</RESULT><RESULT_CODE>59006</RESULT_CODE>" +
                                "<TERMINATION_STATUS>FAILURE</TERMINATION_STATUS>" +
                                "<COUNTER>13847</COUNTER></RESPONSE>";

            string resultTemplateDecline = "<RESPONSE><RESPONSE_TEXT>Just because</RESPONSE_TEXT>" +
                                "<RESULT>ERROR</RESULT><RESULT_CODE>6</RESULT_CODE>" +
                                "<TERMINATION_STATUS>FAILURE</TERMINATION_STATUS>" +
                                "<COUNTER>13847</COUNTER></RESPONSE>";

            // Placeholders: {0} date, {1} time, {2} amount, {3} token, {4} masked account, {5}
            // card type, {6} and {7} expiry month and year, in the order the string.Format call
            // below passes them.
            string resultTemplateCredit = "<RESPONSE><RESPONSE_TEXT>APPROVED</RESPONSE_TEXT>" +
                                "<RESULT>APPROVED</RESULT><RESULT_CODE>5</RESULT_CODE>" +
                                "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                "<HOST_RESPCODE>000</HOST_RESPCODE><COUNTER>13848</COUNTER>" +
                                "<TRANS_SEQ_NUM>000006</TRANS_SEQ_NUM>" +
                                "<INTRN_SEQ_NUM>000006</INTRN_SEQ_NUM>" +
                                "<AUTH_CODE>008627</AUTH_CODE><TROUTD>000006</TROUTD>" +
                                "<CTROUTD>6</CTROUTD> <PAYMENT_TYPE>CREDIT</PAYMENT_TYPE>" +
                                "<CARD_TOKEN>{3}</CARD_TOKEN><MERCHID>9165</MERCHID>" +
                                "<TERMID>06</TERMID><LANE>01</LANE><TRANS_DATE>{0}</TRANS_DATE>" +
                                "<TRANS_TIME>{1}</TRANS_TIME>" +
                                "<APPROVED_AMOUNT>{2}</APPROVED_AMOUNT>" +
                                "<PAYMENT_MEDIA>{5}</PAYMENT_MEDIA>" +
                                "<ACCT_NUM>{4}</ACCT_NUM><CARDHOLDER>*********</CARDHOLDER>" +
                                "<CARD_EXP_MONTH>{6}</CARD_EXP_MONTH>" +
                                "<CARD_EXP_YEAR>{7}</CARD_EXP_YEAR>" +
                                "<CARD_ENTRY_MODE>Swiped</CARD_ENTRY_MODE>" +
                                "<PINLESSDEBIT>C</PINLESSDEBIT></RESPONSE>";

            lock (LockObject)
            {
                // Mask and token are built before the branch, so a null card number throws here on
                // every path and ComposeResponse answers badXmlReceived.
                var maskedAccountNumber = MaskCreditCardNumber(cashlessStatus.ActiveCard.Number);
                var tokenNumber = CreateCardToken(cashlessStatus.ActiveCard.Number);

                if (cashlessStatus.PayWithArchCard)
                {
                    response = resultTemplateGiftDecline;
                }
                else if (cashlessStatus.ApprovalMode)
                {
                    response = string.Format(resultTemplateCredit, formattedDate, formattedTime, amount, tokenNumber, maskedAccountNumber, cashlessStatus.ActiveCard.Type, cashlessStatus.ActiveCard.MonthExpire, cashlessStatus.ActiveCard.YearExpire);
                }
                else
                {
                    response = resultTemplateDecline;
                }
            }
            return response;
        }

        /// <summary>
        /// Undoes the capture recorded in lastTransaction. For a gift capture the amount goes back
        /// onto ArchCard and into the text box; for a credit capture nothing changes locally and
        /// only the reply is built. Nothing clears lastTransaction afterwards, so a second VOID
        /// returns the same gift amount to the card again.
        /// </summary>
        private string TransactionVoid(XElement function)
        {
            string response = unknownError;

            DateTime now = DateTime.Now;
            string formattedTime = String.Format("{0:hh:mm:dd}", now);
            string formattedDate = String.Format("{0:yyyy.MM.dd}", now);

            string paymentType = string.Empty;

            if (!lastTransaction.Credit)
            {                
                ArchCard.Amount = ArchCard.Amount + lastTransaction.Amount;

                tbGiftCardValue.Text = ArchCard.Amount.ToString();
            }

            // PAYMENT_TYPE in the reply follows whichever kind the last approved capture was.
            paymentType = lastTransaction.Credit ? "CREDIT" : "GIFT";

            string resultTemplate = "<RESPONSE><RESPONSE_TEXT>APPROVED</RESPONSE_TEXT>" +
                                "<RESULT>VOIDED</RESULT><RESULT_CODE>7</RESULT_CODE>" +
                                "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                "<HOST_RESPCODE>000</HOST_RESPCODE><COUNTER>13796</COUNTER>" +
                                "<TRANS_SEQ_NUM>000504</TRANS_SEQ_NUM>" +
                                "<INTRN_SEQ_NUM>000504</INTRN_SEQ_NUM>" +
                                "<AUTH_CODE>000500</AUTH_CODE><TROUTD>000504</TROUTD>" +
                                "<CTROUTD>319</CTROUTD><PAYMENT_TYPE>{0}</PAYMENT_TYPE>" +
                                "<BANK_USERDATA>011/00/04/PPayCL/</BANK_USERDATA>" +                                
                                "<MERCHID>9165</MERCHID>" +
                                "<TERMID>06</TERMID><LANE>01</LANE><TRANS_DATE>{1}</TRANS_DATE>" +
                                "<TRANS_TIME>{2}</TRANS_TIME>" +
                                "<APPROVED_AMOUNT>{3}</APPROVED_AMOUNT>" +
                                "<EMBOSSED_ACCT_NUM>{4}</EMBOSSED_ACCT_NUM></RESPONSE>";
                                
            // N formats with group separators and two decimals in the current culture, so 1234.5
            // becomes 1,234.50 under en-US.
            response = string.Format(resultTemplate, paymentType, formattedDate, formattedTime, lastTransaction.Amount.ToString("N"), lastTransaction.AccountNumber);
            
            return response;
        }

        /// <summary>
        /// The approved amount is whatever ArchCard.CashOut returns, and the reply always states an
        /// available balance of 0.00. A customer cancel returns before CashOut is called, so a
        /// cancelled close-out leaves the card as it was.
        /// </summary>
        private string GCCloseOut(XElement function)
        {
            string response = unknownError;

            DateTime now = DateTime.Now;
            string formattedTime = String.Format("{0:hh:mm:dd}", now);
            string formattedDate = String.Format("{0:yyyy.MM.dd}", now);            

            string resultTemplate = "<RESPONSE><RESPONSE_TEXT>APPROVED</RESPONSE_TEXT>" +
                                "<RESULT>APPROVED</RESULT><RESULT_CODE>5</RESULT_CODE>" +
                                "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                "<HOST_RESPCODE>000</HOST_RESPCODE><COUNTER>13769</COUNTER>" +
                                "<TRANS_SEQ_NUM>000497</TRANS_SEQ_NUM>" +
                                "<INTRN_SEQ_NUM>000497</INTRN_SEQ_NUM>" +
                                "<AUTH_CODE>000000</AUTH_CODE><TROUTD>000497</TROUTD>" +
                                "<CTROUTD>314</CTROUTD><PAYMENT_TYPE>GIFT</PAYMENT_TYPE>" +
                                "<MERCHID>9165</MERCHID>" +
                                "<TERMID>06</TERMID><LANE>01</LANE><TRANS_DATE>{0}</TRANS_DATE>" +
                                "<TRANS_TIME>{1}</TRANS_TIME>" +
                                "<APPROVED_AMOUNT>{2}</APPROVED_AMOUNT>" +
                                "<AVAILABLE_BALANCE>0.00</AVAILABLE_BALANCE>" +                                
                                "<PAYMENT_MEDIA>GIFT</PAYMENT_MEDIA>" +
                                "<ACCT_NUM>{3}</ACCT_NUM><CARDHOLDER>*********</CARDHOLDER>" +
                                "<EMBOSSED_ACCT_NUM>****************</EMBOSSED_ACCT_NUM>" +
                                "<CARD_EXP_MONTH>01</CARD_EXP_MONTH>" +
                                "<CARD_EXP_YEAR>00</CARD_EXP_YEAR>" +
                                "<CARD_ENTRY_MODE>Swiped</CARD_ENTRY_MODE></RESPONSE>";

            lock (LockObject)
            {
                if (cashlessStatus.UserCancel)
                {
                    response = CustomerCancelled;
                    return response;
                }

                var amountCashedOut = ArchCard.CashOut().ToString();

                response = string.Format(resultTemplate, formattedDate, formattedTime, amountCashedOut, ArchCard.GetMaskedNumber());    
            }

            return response;
        }

        /// <summary>
        /// Handles CAPTURE. Under the lock, checks run in a fixed order: customer cancel, then a
        /// duplicate swipe the request does not allow, then approval for a credit card, then
        /// approval for the gift card, and otherwise a decline. Only the two approval paths record
        /// lastTransaction; cancel, duplicate and decline replies change no state.
        /// </summary>
        private string RequestPayment(XElement function)
        {
            string response = string.Empty;

            DateTime now = DateTime.Now;
            string formattedTime = String.Format("{0:hh:mm:dd}", now);
            string formattedDate = String.Format("{0:yyyy.MM.dd}", now);

            string maskedAccountNumber = string.Empty;
            string cardToken = string.Empty;

            string resultTemplateDuplicate = "<RESPONSE><RESPONSE_TEXT>Duplicate Transaction, Locally Declined</RESPONSE_TEXT>" +
                                "<RESULT>NOT PROCESSED</RESULT><RESULT_CODE>56783</RESULT_CODE>" +
                                "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                "<COUNTER>8</COUNTER><PAYMENT_TYPE>CREDIT</PAYMENT_TYPE>" +
                                "<PAYMENT_MEDIA>{1}</PAYMENT_MEDIA><ACCT_NUM>{0}</ACCT_NUM>" +
                                "<CARDHOLDER>*********</CARDHOLDER>" +
                                "<CARD_EXP_MONTH>{2}</CARD_EXP_MONTH>" +
                                "<CARD_EXP_YEAR>{3}</CARD_EXP_YEAR>" +
                                "<CARD_ENTRY_MODE>Swiped</CARD_ENTRY_MODE><DUPLICATE_TRANSACTION>1</DUPLICATE_TRANSACTION></RESPONSE>";

            XElement amount = function.Element("TRANS_AMOUNT");
            // TRANS_AMOUNT is required here: a missing element throws NullReferenceException,
            // whereas Credit and GCActivate tolerate its absence.
            string saleAmount = amount.Value;

            // Evaluated before the lock, since it looks only at the request.
            bool dupeSwipeRequest = DupeSwipeAuthorized(function);

            lock (LockObject)
            {
                maskedAccountNumber = MaskCreditCardNumber(cashlessStatus.ActiveCard.Number);
                cardToken = CreateCardToken(cashlessStatus.ActiveCard.Number);

                // Cancel is checked first, so it overrides a duplicate swipe or approval mode and
                // leaves lastTransaction and the card balance untouched.
                if (cashlessStatus.UserCancel)
                {
                    response = CustomerCancelled;
                }
                else if (cashlessStatus.DuplicateSwipe && !dupeSwipeRequest)
                {
                    // Fires only when the status flag is set and the request lacks ALLOW_DUP_TRAN;
                    // a retried capture carrying that element goes on to the approval checks.
                    response = string.Format(resultTemplateDuplicate, maskedAccountNumber, cashlessStatus.ActiveCard.Number, cashlessStatus.ActiveCard.MonthExpire, cashlessStatus.ActiveCard.YearExpire);
                }

                else if (cashlessStatus.ApprovalMode && !cashlessStatus.PayWithArchCard)
                {
                    // Update last transaction used with void command
                    if (cashlessStatus.PartialPayment)
                    {
                        // Partial payment approves half the requested amount, rounded to cents
                        // with the default MidpointRounding.ToEven: 25.01 halves to 12.505 and
                        // rounds to 12.50, while 25.03 halves to 12.515 and rounds to 12.52.
                        decimal transactionAmount;
                        transactionAmount = decimal.Parse(saleAmount) / 2.0m;
                        transactionAmount = Math.Round(transactionAmount, 2);

                        saleAmount = transactionAmount.ToString();
                    }

                    // lastTransaction takes the approved figure, which after partial payment is
                    // the halved amount, so a following VOID reports that figure.
                    lastTransaction.Amount = decimal.Parse(saleAmount);
                    lastTransaction.Credit = true;
                    lastTransaction.AccountNumber = cashlessStatus.ActiveCard.Number;

                    // The possibly halved saleAmount becomes APPROVED_AMOUNT; ACCT_NUM carries the
                    // masked number, and CARD_TOKEN keeps only the card's last four characters.
                    string resultTemplate = "<RESPONSE><RESPONSE_TEXT>APPROVED</RESPONSE_TEXT>" +
                                "<RESULT>APPROVED</RESULT><RESULT_CODE>5</RESULT_CODE>" +
                                "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                "<HOST_RESPCODE>000</HOST_RESPCODE><COUNTER>12052</COUNTER>" +
                                "<TRANS_SEQ_NUM>000108</TRANS_SEQ_NUM>" +
                                "<INTRN_SEQ_NUM>000108</INTRN_SEQ_NUM>" +
                                "<AUTH_CODE>OK9841</AUTH_CODE><TROUTD>000108</TROUTD>" +
                                "<CTROUTD>74</CTROUTD>" +
                                "<PAYMENT_TYPE>CREDIT</PAYMENT_TYPE>" +
                                "<CARD_TOKEN>" + cardToken + "</CARD_TOKEN>" +
                                "<MERCHID>9165</MERCHID>" +
                                "<TERMID>06</TERMID><LANE>01</LANE><TRANS_DATE>" + formattedDate + "</TRANS_DATE>" +
                                "<TRANS_TIME>" + formattedTime + "</TRANS_TIME>" +
                                "<APPROVED_AMOUNT>" + saleAmount + "</APPROVED_AMOUNT>" +
                                "<PAYMENT_MEDIA>" + cashlessStatus.ActiveCard.Type + "</PAYMENT_MEDIA>" +
                                "<ACCT_NUM>" + maskedAccountNumber + "</ACCT_NUM>" +
                                "<CARD_EXP_MONTH>" + cashlessStatus.ActiveCard.MonthExpire + "</CARD_EXP_MONTH>" +
                                "<CARD_EXP_YEAR>" + cashlessStatus.ActiveCard.YearExpire + "</CARD_EXP_YEAR>" +
                                "<CARD_ENTRY_MODE>Swiped</CARD_ENTRY_MODE>" +
                                "<PINLESSDEBIT>C</PINLESSDEBIT></RESPONSE>";

                    response = resultTemplate;

                }
                else if(cashlessStatus.ApprovalMode && cashlessStatus.PayWithArchCard)
                {
                    // A gift sale larger than the balance is approved for the balance only. With
                    // 20.00 on the card and a 50.00 sale, the card drops to 0 and APPROVED_AMOUNT
                    // is 20.00. A sale equal to the balance takes the first branch and also
                    // empties the card.
                    if (decimal.Parse(saleAmount) <= ArchCard.Amount)
                    {
                        ArchCard.Amount = ArchCard.Amount - decimal.Parse(saleAmount);
                    }
                    else
                    {
                        decimal remainingCardAmount = ArchCard.Amount;
                        ArchCard.Amount = 0.0m;

                        // Formatting with N gives the partial approval two decimals, so 20 becomes
                        // 20.00; decimal.Parse below reads the same text back for lastTransaction.
                        saleAmount = remainingCardAmount.ToString("N");
                    }

                    lastTransaction.Amount = decimal.Parse(saleAmount);
                    lastTransaction.Credit = false;
                    lastTransaction.AccountNumber = ArchCard.AccountNumber;

                    // Updated after the deduction and while the lock is still held, so the box
                    // shows the balance this reply reports as AVAILABLE_BALANCE.
                    tbGiftCardValue.Text = ArchCard.Amount.ToString();

                    string resultTemplate = "<RESPONSE><RESPONSE_TEXT>APPROVED</RESPONSE_TEXT>" +
                                "<RESULT>APPROVED</RESULT><RESULT_CODE>5</RESULT_CODE> " +
                                "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                "<HOST_RESPCODE>000</HOST_RESPCODE><COUNTER>13726</COUNTER>" +
                                "<TRANS_SEQ_NUM>000489</TRANS_SEQ_NUM>" +
                                "<INTRN_SEQ_NUM>000489</INTRN_SEQ_NUM>" +
                                "<AUTH_CODE>009899</AUTH_CODE><TROUTD>000489</TROUTD>" +
                                "<CTROUTD>306</CTROUTD>" +
                                "<PAYMENT_TYPE>GIFT</PAYMENT_TYPE>" +
                                "<MERCHID>9165</MERCHID>" +
                                "<TERMID>06</TERMID><LANE>01</LANE><TRANS_DATE>" + formattedDate + "</TRANS_DATE>" +
                                "<TRANS_TIME>" + formattedTime + "</TRANS_TIME>" +
                                "<APPROVED_AMOUNT>" + saleAmount + "</APPROVED_AMOUNT>" +
                                "<AVAILABLE_BALANCE>" + ArchCard.Amount.ToString() + "</AVAILABLE_BALANCE>" +                                
                                "<PAYMENT_MEDIA>GIFT</PAYMENT_MEDIA>" +
                                "<ACCT_NUM>" + ArchCard.ToString() + "</ACCT_NUM>" +
                                "<CARDHOLDER>*********</CARDHOLDER>" +
                                "<EMBOSSED_ACCT_NUM>****************</EMBOSSED_ACCT_NUM>" +
                                "<CARD_EXP_MONTH>01</CARD_EXP_MONTH>" +
                                "<CARD_EXP_YEAR>00</CARD_EXP_YEAR>" +
                                "<CARD_ENTRY_MODE>Swiped</CARD_ENTRY_MODE></RESPONSE>";

                    response = resultTemplate;

                }
                else
                {
                    // Reached whenever approval mode is off, for gift and credit alike, so a gift
                    // sale is also reported as a CREDIT decline carrying the active card's masked
                    // number.
                    string resultTemplate = "<RESPONSE><RESPONSE_TEXT>DECLINE NSF</RESPONSE_TEXT>" +
                                "<RESULT>Error</RESULT><RESULT_CODE>6</RESULT_CODE>" +
                                "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                "<HOST_RESPCODE>116</HOST_RESPCODE><COUNTER>5643</COUNTER>" +
                                "<TRANS_SEQ_NUM>001214</TRANS_SEQ_NUM>" +
                                "<INTRN_SEQ_NUM>001214</INTRN_SEQ_NUM>" +
                                "<TROUTD>001214</TROUTD>" +
                                "<CTROUTD>13</CTROUTD><PAYMENT_TYPE>CREDIT</PAYMENT_TYPE>" +
                                "<CARD_TOKEN>" + cardToken + "</CARD_TOKEN>" +
                                "<MERCHID>9166</MERCHID>" +
                                "<TERMID>01</TERMID><LANE>02</LANE><TRANS_DATE>" + formattedDate + "</TRANS_DATE>" +
                                "<TRANS_TIME>" + formattedTime + "</TRANS_TIME>" +
                                "<PAYMENT_MEDIA>" + cashlessStatus.ActiveCard.Type + "</PAYMENT_MEDIA>" +
                                "<ACCT_NUM>" + maskedAccountNumber + "</ACCT_NUM>" +
                                "<CARDHOLDER>*********</CARDHOLDER>" +
                                "<CARD_EXP_MONTH>" + cashlessStatus.ActiveCard.MonthExpire + "</CARD_EXP_MONTH>" +
                                "<CARD_EXP_YEAR>" + cashlessStatus.ActiveCard.YearExpire + "</CARD_EXP_YEAR>" +
                                "<CARD_ENTRY_MODE>Contactless</CARD_ENTRY_MODE>" +
                                "<PINLESSDEBIT>C</PINLESSDEBIT>" +
                                "<PRESWIPED>1</PRESWIPED></RESPONSE>";

                    response = resultTemplate;
                }
            }



            return response;
        }

        /// <summary>
        /// Keeps the last four characters, replaces the rest with '*' and preserves the length:
        /// 4111111111111111 becomes twelve stars then 1111. A number of three characters or fewer
        /// gets sixteen stars, a four-character number comes back unchanged, and null throws on
        /// Length.
        /// </summary>
        private string MaskCreditCardNumber(string rawNumber)
        {
            string maskedAccount = "****************";

            int stringLength = rawNumber.Length;

            if (stringLength > 3)
            {
                string lastFour = rawNumber.Substring(stringLength - 4);
                string prefix = new string('*', stringLength - 4);

                maskedAccount = prefix + lastFour;
            }

            return maskedAccount;
        }

        /// <summary>
        /// Builds a deterministic token from a fixed twelve-digit prefix plus the last four
        /// characters, so the same card always gets the same token: a number ending 1111 yields
        /// 1234567890121111. Numbers of three characters or fewer get the fixed default.
        /// </summary>
        private string CreateCardToken(string rawNumber)
        {
            string token = "1234567890124321";

            int stringLength = rawNumber.Length;

            if (stringLength > 3)
            {
                string lastFour = rawNumber.Substring(stringLength - 4);

                token = "123456789012" + lastFour;
            }

            return token;
        }

        /// <summary>
        /// Reports ArchCard's balance when the card is active, or an inactive-card error with the
        /// masked number when it is not; nothing is changed. The balance is formatted with N before
        /// the lock is taken.
        /// </summary>
        private string GCGetBalance(XElement function)
        {
            string response = string.Empty;

            DateTime now = DateTime.Now;
            string formattedTime = String.Format("{0:hh:mm:dd}", now);
            string formattedDate = String.Format("{0:yyyy.MM.dd}", now);

            string amount = ArchCard.Amount.ToString("N");

            string resultTemplateInactive = "<RESPONSE> <RESPONSE_TEXT>INACTIVE CARD</RESPONSE_TEXT>" +
                                "<RESULT>Error</RESULT><RESULT_CODE>6</RESULT_CODE>" +
                                "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                "<HOST_RESPCODE>304</HOST_RESPCODE><COUNTER>13688</COUNTER>" +
                                "<TRANS_SEQ_NUM>000484</TRANS_SEQ_NUM>" +
                                "<INTRN_SEQ_NUM>000484</INTRN_SEQ_NUM>" +
                                "<TROUTD>000484</TROUTD>" +
                                "<CTROUTD>301</CTROUTD><PAYMENT_TYPE>GIFT</PAYMENT_TYPE>" +
                                "<MERCHID>9165</MERCHID>" +
                                "<TERMID>06</TERMID><LANE>01</LANE><TRANS_DATE>{0}</TRANS_DATE>" +
                                "<TRANS_TIME>{1}</TRANS_TIME>" +                                
                                "<PAYMENT_MEDIA>GIFT</PAYMENT_MEDIA>" +
                                "<ACCT_NUM>{2}</ACCT_NUM><CARDHOLDER>*********</CARDHOLDER>" +
                                "<EMBOSSED_ACCT_NUM>****************</EMBOSSED_ACCT_NUM>" +
                                "<CARD_EXP_MONTH>01</CARD_EXP_MONTH>" +
                                "<CARD_EXP_YEAR>00</CARD_EXP_YEAR>" +
                                "<CARD_ENTRY_MODE>Swiped</CARD_ENTRY_MODE></RESPONSE>";

            string resultTemplateActive = "<RESPONSE><RESPONSE_TEXT>APPROVED</RESPONSE_TEXT>" +
                                "<RESULT>APPROVED</RESULT><RESULT_CODE>5</RESULT_CODE>" +
                                "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                "<HOST_RESPCODE>000</HOST_RESPCODE><COUNTER>13685</COUNTER>" +
                                "<TRANS_SEQ_NUM>000483</TRANS_SEQ_NUM>" +
                                "<INTRN_SEQ_NUM>000483</INTRN_SEQ_NUM>" +
                                "<AUTH_CODE>000500</AUTH_CODE><TROUTD>000483</TROUTD>" +
                                "<CTROUTD>300</CTROUTD><PAYMENT_TYPE>GIFT</PAYMENT_TYPE>" +
                                "<MERCHID>9165</MERCHID>" +
                                "<TERMID>06</TERMID><LANE>01</LANE><TRANS_DATE>{0}</TRANS_DATE>" +
                                "<TRANS_TIME>{1}</TRANS_TIME>" +
                                "<APPROVED_AMOUNT>0.00</APPROVED_AMOUNT>" +                                
                                "<AVAILABLE_BALANCE>{2}</AVAILABLE_BALANCE>" +                                
                                "<PAYMENT_MEDIA>GIFT</PAYMENT_MEDIA>" +
                                "<ACCT_NUM>{3}</ACCT_NUM><CARDHOLDER>*********</CARDHOLDER>" +
                                "<EMBOSSED_ACCT_NUM>****************</EMBOSSED_ACCT_NUM>" +
                                "<CARD_EXP_MONTH>01</CARD_EXP_MONTH>" +
                                "<CARD_EXP_YEAR>00</CARD_EXP_YEAR>" +
                                "<CARD_ENTRY_MODE>Swiped</CARD_ENTRY_MODE></RESPONSE>";


            lock (LockObject)
            {
                if (cashlessStatus.UserCancel)
                {
                    response = CustomerCancelled;
                    return response;
                }

                if (ArchCard.Active)
                {
                    response = string.Format(resultTemplateActive, formattedDate, formattedTime, amount, ArchCard.GetMaskedNumber());
                }
                else
                {
                    response = string.Format(resultTemplateInactive, formattedDate, formattedTime, ArchCard.GetMaskedNumber());
                }
            }

            return response;
        }

        /// <summary>
        /// Adds TRANS_AMOUNT to an active card if ArchCard.CanAddAmount accepts it and otherwise
        /// replies over max balance; an inactive card is refused first. The amount is parsed before
        /// the lock, so a missing or non-numeric TRANS_AMOUNT throws FormatException and is
        /// answered with badXmlReceived before cancel is checked.
        /// </summary>
        private string GCReload(XElement function)
        {
            string response = string.Empty;
            
            DateTime now = DateTime.Now;
            string formattedTime = string.Format("{0:hh:mm:dd}", now);
            string formattedDate = string.Format("{0:yyyy.MM.dd}", now);

            string amount = GetStringValue(function, "TRANS_AMOUNT");
            decimal value = decimal.Parse(amount);

            string resultTemplateInactive = "<RESPONSE><RESPONSE_TEXT>INACTIVE CARD</RESPONSE_TEXT>" +
                                "<RESULT>Error</RESULT><RESULT_CODE>6</RESULT_CODE>" +
                                "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                "<HOST_RESPCODE>304</HOST_RESPCODE><COUNTER>13720</COUNTER>" +
                                "<TRANS_SEQ_NUM>000488</TRANS_SEQ_NUM>" +
                                "<INTRN_SEQ_NUM>000488</INTRN_SEQ_NUM>" +
                                "<TROUTD>000488</TROUTD>" +
                                "<CTROUTD>305</CTROUTD><PAYMENT_TYPE>GIFT</PAYMENT_TYPE>" +
                                "<MERCHID>9165</MERCHID>" +
                                "<TERMID>06</TERMID><LANE>01</LANE><TRANS_DATE>{0}</TRANS_DATE>" +
                                "<TRANS_TIME>{1}</TRANS_TIME>" +                                
                                "<PAYMENT_MEDIA>GIFT</PAYMENT_MEDIA>" +
                                "<ACCT_NUM>{2}</ACCT_NUM><CARDHOLDER>*********</CARDHOLDER>" +
                                "<EMBOSSED_ACCT_NUM>****************</EMBOSSED_ACCT_NUM>" +
                                "<CARD_EXP_MONTH>01</CARD_EXP_MONTH>" +
                                "<CARD_EXP_YEAR>00</CARD_EXP_YEAR>" +
                                "<CARD_ENTRY_MODE>Swiped</CARD_ENTRY_MODE></RESPONSE>";

            string resultTemplateOverMaxBalance = "<RESPONSE><RESPONSE_TEXT>OVER MAX BAL </RESPONSE_TEXT>" +
                                "<RESULT>Error</RESULT><RESULT_CODE>6</RESULT_CODE>" +
                                "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                "<HOST_RESPCODE>317</HOST_RESPCODE><COUNTER>13719</COUNTER>" +
                                "<TRANS_SEQ_NUM>000487</TRANS_SEQ_NUM>" +
                                "<INTRN_SEQ_NUM>000487</INTRN_SEQ_NUM>" +
                                "<TROUTD>000487</TROUTD>" +
                                "<CTROUTD>304</CTROUTD><PAYMENT_TYPE>GIFT</PAYMENT_TYPE>" +
                                "<MERCHID>9165</MERCHID>" +
                                "<TERMID>06</TERMID><LANE>01</LANE><TRANS_DATE>{0}</TRANS_DATE>" +
                                "<TRANS_TIME>{1}</TRANS_TIME>" +                                
                                "<PAYMENT_MEDIA>GIFT</PAYMENT_MEDIA>" +
                                "<ACCT_NUM>{2}</ACCT_NUM><CARDHOLDER>*********</CARDHOLDER>" +
                                "<EMBOSSED_ACCT_NUM>****************</EMBOSSED_ACCT_NUM>" +
                                "<CARD_EXP_MONTH>01</CARD_EXP_MONTH>" +
                                "<CARD_EXP_YEAR>00</CARD_EXP_YEAR>" +
                                "<CARD_ENTRY_MODE>Swiped</CARD_ENTRY_MODE></RESPONSE>";

            string resultTemplateApproved= "<RESPONSE><RESPONSE_TEXT>APPROVED</RESPONSE_TEXT>" +
                                "<RESULT>APPROVED</RESULT><RESULT_CODE>5</RESULT_CODE>" +
                                "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                "<HOST_RESPCODE>000</HOST_RESPCODE><COUNTER>13709</COUNTER>" +
                                "<TRANS_SEQ_NUM>000486</TRANS_SEQ_NUM>" +
                                "<INTRN_SEQ_NUM>000486</INTRN_SEQ_NUM>" +
                                "<AUTH_CODE>010500</AUTH_CODE><TROUTD>000486</TROUTD>" +
                                "<CTROUTD>303</CTROUTD><PAYMENT_TYPE>GIFT</PAYMENT_TYPE>" +
                                "<MERCHID>9165</MERCHID>" +
                                "<TERMID>06</TERMID><LANE>01</LANE><TRANS_DATE>{0}</TRANS_DATE>" +
                                "<TRANS_TIME>{1}</TRANS_TIME>" +
                                "<APPROVED_AMOUNT>{2}</APPROVED_AMOUNT>" +                                
                                "<AVAILABLE_BALANCE>{3}</AVAILABLE_BALANCE>" +
                                "<PAYMENT_MEDIA>GIFT</PAYMENT_MEDIA>" +                                
                                "<ACCT_NUM>{4}</ACCT_NUM><CARDHOLDER>*********</CARDHOLDER>" +
                                "<EMBOSSED_ACCT_NUM>****************</EMBOSSED_ACCT_NUM>" +
                                "<CARD_EXP_MONTH>01</CARD_EXP_MONTH>" +
                                "<CARD_EXP_YEAR>00</CARD_EXP_YEAR>" +
                                "<CARD_ENTRY_MODE>Swiped</CARD_ENTRY_MODE></RESPONSE>";
                                

            lock (LockObject)
            {
                if (cashlessStatus.UserCancel)
                {
                    response = CustomerCancelled;
                    return response;
                }

                // Active is checked before CanAddAmount, so an inactive card gets the inactive
                // reply even when the amount would not fit.
                if (ArchCard.Active)
                {
                    if (ArchCard.CanAddAmount(value))
                    {
                        ArchCard.ReloadCard(value);
                        // APPROVED_AMOUNT echoes the request text exactly as sent, while
                        // AVAILABLE_BALANCE is the card amount after ReloadCard.
                        response = string.Format(resultTemplateApproved, formattedDate, formattedTime, amount, ArchCard.Amount.ToString(), ArchCard.GetMaskedNumber());

                        tbGiftCardValue.Text = ArchCard.Amount.ToString();
                    }
                    else
                    {
                        response = string.Format(resultTemplateOverMaxBalance, formattedDate, formattedTime, ArchCard.GetMaskedNumber());
                    }
                }
                else
                {
                    response = string.Format(resultTemplateInactive, formattedDate, formattedTime, ArchCard.GetMaskedNumber());
                }
            }

            return response;
        }

        /// <summary>
        /// Activates an inactive card with TRANS_AMOUNT as its opening value; an already active
        /// card is refused with a card-active error and keeps its balance. A missing TRANS_AMOUNT
        /// activates with 0, because GetDecimalValue defaults to zero.
        /// </summary>
        private string GCActivate(XElement function)
        {
            string response = string.Empty;

            DateTime now = DateTime.Now;
            string formattedTime = String.Format("{0:hh:mm:dd}", now);
            string formattedDate = String.Format("{0:yyyy.MM.dd}", now);

            string resultTemplateNoError = "<RESPONSE><RESPONSE_TEXT>APPROVED</RESPONSE_TEXT>" +
                                "<RESULT>APPROVED</RESULT><RESULT_CODE>5</RESULT_CODE>" +
                                "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                "<HOST_RESPCODE>000</HOST_RESPCODE><COUNTER>13671</COUNTER>" +
                                "<TRANS_SEQ_NUM>000478</TRANS_SEQ_NUM>" +
                                "<INTRN_SEQ_NUM>000478</INTRN_SEQ_NUM>" +
                                "<AUTH_CODE>000500</AUTH_CODE><TROUTD>000478</TROUTD>" +
                                "<CTROUTD>297</CTROUTD><PAYMENT_TYPE>GIFT</PAYMENT_TYPE>" +
                                "<MERCHID>9165</MERCHID>" +
                                "<TERMID>06</TERMID><LANE>01</LANE><TRANS_DATE>{0}</TRANS_DATE>" +
                                "<TRANS_TIME>{1}</TRANS_TIME>" +
                                "<APPROVED_AMOUNT>{2}</APPROVED_AMOUNT>" +                              
                                "<AVAILABLE_BALANCE>{3}</AVAILABLE_BALANCE>" +                                
                                "<PAYMENT_MEDIA>GIFT</PAYMENT_MEDIA>" +
                                "<ACCT_NUM>{4}</ACCT_NUM><CARDHOLDER>*********</CARDHOLDER>" +
                                "<EMBOSSED_ACCT_NUM>****************</EMBOSSED_ACCT_NUM>" +
                                "<CARD_EXP_MONTH>01</CARD_EXP_MONTH>" +
                                "<CARD_EXP_YEAR>00</CARD_EXP_YEAR>" +
                                "<CARD_ENTRY_MODE>Swiped</CARD_ENTRY_MODE></RESPONSE>";

            string resultTemplateCardActive = "<RESPONSE><RESPONSE_TEXT>CARD ACTIVE  </RESPONSE_TEXT>" +
                                "<RESULT>Error</RESULT><RESULT_CODE>6</RESULT_CODE>" +
                                "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                "<HOST_RESPCODE>308</HOST_RESPCODE><COUNTER>13679</COUNTER>" +
                                "<TRANS_SEQ_NUM>000481</TRANS_SEQ_NUM>" +
                                "<INTRN_SEQ_NUM>000481</INTRN_SEQ_NUM>" +
                                "<TROUTD>000481</TROUTD>" +
                                "<CTROUTD>299</CTROUTD><PAYMENT_TYPE>GIFT</PAYMENT_TYPE>" +
                                "<MERCHID>9165</MERCHID>" +
                                "<TERMID>06</TERMID><LANE>01</LANE><TRANS_DATE>{0}</TRANS_DATE>" +
                                "<TRANS_TIME>{1}</TRANS_TIME>" +                                
                                "<PAYMENT_MEDIA>GIFT</PAYMENT_MEDIA>" +
                                "<ACCT_NUM>{2}</ACCT_NUM><CARDHOLDER>*********</CARDHOLDER>" +
                                "<EMBOSSED_ACCT_NUM>****************</EMBOSSED_ACCT_NUM>" +
                                "<CARD_EXP_MONTH>01</CARD_EXP_MONTH>" +
                                "<CARD_EXP_YEAR>00</CARD_EXP_YEAR>" +
                                "<CARD_ENTRY_MODE>Swiped</CARD_ENTRY_MODE></RESPONSE>";


            // Parsed before the lock; a non-numeric value throws FormatException here and becomes
            // badXmlReceived without the cancel flag being read.
            decimal value = GetDecimalValue(function, "TRANS_AMOUNT");

            lock (LockObject)
            {
                if (cashlessStatus.UserCancel)
                {
                    response = CustomerCancelled;
                }
                else
                {
                    if (ArchCard.Active == false)
                    {
                        ArchCard.ActivateCard(value);
                        // The reply reports the requested value as both approved amount and
                        // available balance, while the text box shows ArchCard.Amount as
                        // ActivateCard left it.
                        response = string.Format(resultTemplateNoError, formattedDate, formattedTime, value.ToString(), value.ToString(), ArchCard.GetMaskedNumber());
                        tbGiftCardValue.Text = ArchCard.Amount.ToString();
                    }
                    else
                    {
                        response = string.Format(resultTemplateCardActive, formattedDate, formattedTime, ArchCard.GetMaskedNumber());
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Returns the child element's text, or an empty string when the element is absent; callers
        /// that parse the result have to cope with the empty case.
        /// </summary>
        private string GetStringValue(XElement request, string elementName)
        {
            string value = string.Empty;

            XElement foundElement = request.Element(elementName);

            if (foundElement != null)
            {
                value = foundElement.Value;
            }

            return value;
        }

        /// <summary>
        /// Returns zero for a missing element, but throws FormatException when the element's text
        /// is not a number, including an empty element.
        /// </summary>
        private decimal GetDecimalValue(XElement request, string elementName)
        {
            decimal value = 0.0m;

            XElement foundElement = request.Element(elementName);

            if (foundElement != null)
            {
                value = decimal.Parse(foundElement.Value);
            }

            return value;
        }

        /// <summary>
        /// The element's text is never read, so an ALLOW_DUP_TRAN element holding 0 authorises the
        /// retry just as one holding 1 would.
        /// </summary>
        private bool DupeSwipeAuthorized(XElement paymentCommand)
        {
            bool authorized = false;

            // dupe request indicated by presence of ALLOW_DUP_TRAN element
            XElement tryAgainElement = paymentCommand.Element("ALLOW_DUP_TRAN");
            if (tryAgainElement != null)
            {
                authorized = true;
            }

            return authorized;
        }

        /// <summary>
        /// TEST_MAC answers from the session flag, REGISTER_ENCRYPTION runs the pairing exchange
        /// and UNREGISTER wipes the stored key; any other command returns unknownError.
        /// </summary>
        private string ProcessSecurity(XElement function)
        {
            string response = unknownError;

            XElement command = function.Element("COMMAND");

            if (command.Value == "TEST_MAC")
            {
                lock (LockObject)
                {
                    // An open session makes TEST_MAC report session in progress; no field of the
                    // request beyond COMMAND is read.
                    if (cashlessStatus.SessionOpen == false)   
                    {
                        response = "<RESPONSE><RESPONSE_TEXT>Match</RESPONSE_TEXT><RESULT>OK</RESULT><RESULT_CODE>-1</RESULT_CODE>" +
                                              "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS><COUNTER>13154</COUNTER></RESPONSE>";
                    }
                    else
                    {
                        response = "<RESPONSE><RESPONSE_TEXT>Session in progress</RESPONSE_TEXT><RESULT>OK</RESULT><RESULT_CODE>59003</RESULT_CODE>" +
                                              "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS><COUNTER>13154</COUNTER></RESPONSE>";
                    }
                }

            }
            else if (command.Value == "REGISTER_ENCRYPTION")
            {
                response = RegisterEncryption(function);
            }
            else if (command.Value == "UNREGISTER")
            {
                // The existing array is zeroed in place, so the key length stays the same; the
                // Base64 of those bytes is then stored and the file saved. MacLabel is left as it
                // was.
                for(int i=0; i < MacKey.Length; i++)
                {
                    MacKey[i] = 0x00;
                }

                pedParams.MacKey = Convert.ToBase64String(MacKey);

                pedParams.Save(PedParamFileName);

                response = "<RESPONSE><RESPONSE_TEXT>Unregistered QUAVIREX_SIM</RESPONSE_TEXT><RESULT>OK</RESULT><RESULT_CODE>-1</RESULT_CODE>" +
                                      "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS></RESPONSE>";
            }

            return response;
        }

        /// <summary>
        /// Pairs with the POS. KEY carries a Base64 DER public key, and the operator must type a
        /// code matching one derived from that key. On a match, a fresh AES key is generated,
        /// RSA-encrypted for the POS, stored in MacKey and saved. A missing KEY or a wrong code
        /// returns badXmlReceived and changes nothing.
        /// </summary>
        private string RegisterEncryption(XElement function)
        {
            string response = badXmlReceived;

            XElement publicKey = function.Element("KEY");

            if (publicKey != null)
            {
                // Decoded before the dialog, so malformed Base64 throws at once without prompting
                // the operator.
                var publicKeyBytes = Convert.FromBase64String(publicKey.Value);

                string pairingCode = string.Empty;
                // The operator dialog runs inside request handling, so this reply waits until a
                // code is entered; pairingCode receives the entered text only on a match.
                if (CheckPairingCode(publicKey.Value, ref pairingCode))
                {
                    // Generate an AES Key to use on future requests
                    var aesEncryptionKey = GenerateEncryptionKey();

                    // Encrypt data, we will encode the pairing code with the public key
                    // since we are proving to the POS, that we have the private key.
                    // We will encrypt the AES encryption key with the public supplied
                    // by the POS to show that we are not going to disclose the the key
                    // we will use
                    var rsaPkcs = new Pkcs1Encoding(new RsaEngine());

                    // PublicKeyFactory.CreateKey expects DER SubjectPublicKeyInfo bytes, and the
                    // cast throws InvalidCastException when the key is not RSA; both failures
                    // surface as badXmlReceived through ComposeResponse.
                    RsaKeyParameters publicRSAKeyParam = (RsaKeyParameters)PublicKeyFactory.CreateKey(publicKeyBytes);
                    // true selects encryption with the POS public key. Each ProcessBlock call
                    // below encrypts a single PKCS#1 v1.5 block, so an input longer than the
                    // modulus size minus 11 bytes throws.
                    rsaPkcs.Init(true, publicRSAKeyParam);

                    // The entered code, uppercased by CheckPairingCode, is what gets encrypted,
                    // not the code computed from the key.
                    var pairingCodeBytes = Encoding.ASCII.GetBytes(pairingCode);

                    var encodedPairingCode = rsaPkcs.ProcessBlock(pairingCodeBytes, 0, pairingCodeBytes.Length);
                    var encryptedEncryptionKey = rsaPkcs.ProcessBlock(aesEncryptionKey, 0, aesEncryptionKey.Length);

                    // Save QUAVIREX Key to Service's Persisted Parameters
                    pedParams.MacLabel = "QUAVIREX_SIM";
                    // MacKey and the saved parameters are replaced only after both encryptions
                    // have succeeded, so an exception above leaves the previous key in force.
                    pedParams.MacKey = Convert.ToBase64String(aesEncryptionKey);

                    // The in-memory key switches immediately, so the next ETRANSACTION is
                    // decrypted with it whether or not this reply reaches the POS.
                    MacKey = aesEncryptionKey;

                    pedParams.Save(PedParamFileName);

                    response = "<RESPONSE><RESPONSE_TEXT>REGISTERED</RESPONSE_TEXT><RESULT>OK</RESULT><RESULT_CODE>-1</RESULT_CODE>" +
                                          "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS>" +
                                          "<TERMINAL_KEY>" + Convert.ToBase64String(encryptedEncryptionKey) + "</TERMINAL_KEY>" +
                                          "<MAC_LABEL>QUAVIREX_SIM</MAC_LABEL>" +
                                          "<ENTRY_CODE>" + Convert.ToBase64String(encodedPairingCode) + "</ENTRY_CODE></RESPONSE>";
                }
            }

            return response;
        }

        private byte[] DeDerEncode(byte[] derBytes)
        {
            byte[] rsaBytes = null;
            RsaKeyParameters publicRSAKeyParam = (RsaKeyParameters)PublicKeyFactory.CreateKey(derBytes);

            return rsaBytes;
        }

        /// <summary>
        /// Returns a 16-byte random key; setting KeySize to 128 before GenerateKey fixes that
        /// length.
        /// </summary>
        private byte[] GenerateEncryptionKey()
        {
            byte[] aesKey = null;

            AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
            aes.KeySize = 128;
            aes.GenerateKey();

            aesKey = aes.Key;

            return aesKey;
        }

        /// <summary>
        /// Shows PairingCodeWindow modally, blocking this thread until it closes, and compares only
        /// the first four characters of the uppercased entry with the first four of
        /// CalcPairingCode. For an expected A1B20000, an entry of a1b2xyz passes and A1B2XYZ is
        /// handed back through returnCode. An entry shorter than four characters throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private bool CheckPairingCode(string publicKey, ref string returnCode)
        {
            bool status = false;

            string expectedCode = CalcPairingCode(publicKey);

            PairingCodeWindow dialog = new PairingCodeWindow();

            dialog.ShowDialog();

            string enteredCode = dialog.UserCode.ToUpper();

            if (enteredCode.Substring(0, 4) == expectedCode.Substring(0, 4))
            {
                status = true;

                returnCode = enteredCode;
            }

            return status;
        }

        /// <summary>
        /// Hashes the decoded key bytes with SHA-1 and writes the first two digest bytes as four
        /// uppercase hex digits followed by 0000, so a digest starting 0A F3 gives 0AF30000.
        /// Because CheckPairingCode compares four characters, only those hex digits decide a match.
        /// </summary>
        private string CalcPairingCode(string publicKey)
        {
            string result = string.Empty;

            var publicKeyBytes = Convert.FromBase64String(publicKey);

            Sha1Digest digester = new Sha1Digest();
            digester.Reset();

            // Feeding the bytes one at a time gives the same digest as a single update over the
            // whole array.
            for (int i = 0; i < publicKeyBytes.Length; i++)
            {
                digester.Update(publicKeyBytes[i]);
            }

            var digest = new byte[digester.GetByteLength()];
            digester.DoFinal(digest, 0);

            var beginningCode = (digest[0] & 0xff).ToString("X").ToUpper();
            var endingCode = (digest[1] & 0xff).ToString("X").ToUpper();

            // ToString with X drops leading zeros, so 0x0A would print as A; padding keeps each
            // byte at two digits and the code at four.
            if (beginningCode.Length < 2) beginningCode = "0" + beginningCode;
            if (endingCode.Length < 2) endingCode = "0" + endingCode;

            var combinedCode = beginningCode + endingCode;

            result = combinedCode + "0000";

            return result;
        }

        /// <summary>
        /// START opens a session only when none is open, and FINISH closes one only when one is
        /// open; the opposite case returns a BUSY or no-session error without changing state. The
        /// flag lives in the shared PedStatus and TEST_MAC reads it too, so each check and change
        /// happens under one lock.
        /// </summary>
        private string ProcessSession(XElement function)
        {
            string response = unknownError;

            XElement command = function.Element("COMMAND");

            if (command.Value == "START")
            {
                lock (LockObject)
                {
                    if (cashlessStatus.SessionOpen == false)
                    {
                        cashlessStatus.SessionOpen = true;

                        response = "<RESPONSE><RESPONSE_TEXT>Session Started</RESPONSE_TEXT><RESULT>OK</RESULT><RESULT_CODE>-1</RESULT_CODE>" +
                                   "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS><COUNTER>13239</COUNTER></RESPONSE>";
                    }
                    else
                    {
                        response = "<RESPONSE><RESPONSE_TEXT>SESSION in progress</RESPONSE_TEXT><RESULT>BUSY</RESULT><RESULT_CODE>59003</RESULT_CODE>" +
                                   "<TERMINATION_STATUS>FAILURE</TERMINATION_STATUS><COUNTER>13240</COUNTER></RESPONSE>";
                    }
                }
            }

            else if (command.Value == "FINISH")
            {
                lock (LockObject)
                {
                    if (cashlessStatus.SessionOpen)
                    {
                        cashlessStatus.SessionOpen = false;

                        response = "<RESPONSE><RESPONSE_TEXT>Session Finished</RESPONSE_TEXT><RESULT>OK</RESULT><RESULT_CODE>-1</RESULT_CODE>" +
                                   "<TERMINATION_STATUS>SUCCESS</TERMINATION_STATUS><COUNTER>13241</COUNTER></RESPONSE>";
                    }
                    else
                    {
                        response = "<RESPONSE><RESPONSE_TEXT>No Session</RESPONSE_TEXT><RESULT>FAILED</RESULT><RESULT_CODE>59004</RESULT_CODE>" +
                                "<TERMINATION_STATUS>FAILURE</TERMINATION_STATUS><COUNTER>13241</COUNTER></RESPONSE>";
                    }
                }
            }

            return response;
        }

        private string EncryptRequest(string request)
        {
            string encrypted = string.Empty;

            try
            {
                AesCryptoServiceProvider aes = new AesCryptoServiceProvider();

                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.KeySize = 128;
                aes.BlockSize = 128;

                // Key is going to be the first 16 bytes of the Merchant Key - we don't have a real generated one
                // NOTE: ONLY QUAVIREX SHOULD BE ABLE TO GENERATE REAL QUAVIREX KEYS
                byte[] originalKey = MacKey;
                byte[] paddedKey = new byte[16];
                byte[] ivValue = new byte[16];   // 16 bytes for CBC mode IPV

                int minLength = originalKey.Length;
                if (minLength > paddedKey.Length) minLength = paddedKey.Length;

                Array.Copy(originalKey, paddedKey, minLength);

                aes.Key = paddedKey;
                aes.IV = ivValue;

                // Encryption
                ICryptoTransform encryptor = aes.CreateEncryptor();

                byte[] requestBytes = Encoding.UTF8.GetBytes(request);

                var encryptedBytes = encryptor.TransformFinalBlock(requestBytes, 0, requestBytes.Length);

                encrypted = Convert.ToBase64String(encryptedBytes);
            }
            catch (Exception)
            {
                encrypted = string.Empty;
            }

            return encrypted;
        }

        /// <summary>
        /// Reverses the PAYLOAD encoding: Base64, then AES-128 in CBC mode with PKCS7 padding, then
        /// UTF-8. Any failure, such as bad Base64, a length that is not a multiple of 16, or
        /// padding rejected after decrypting with a different key, returns an empty string, which
        /// ComposeResponse answers with badXmlReceived.
        /// </summary>
        private string DecryptResponse(string payload)
        {
            string decrypted = string.Empty;

            try
            {
                AesCryptoServiceProvider aes = new AesCryptoServiceProvider();

                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.KeySize = 128;
                aes.BlockSize = 128;

                // Key is going to be the first 16 bytes of the Merchant Key - we don't have a real generated one
                // NOTE: ONLY QUAVIREX SHOULD BE ABLE TO GENERATE REAL QUAVIREX KEYS
                byte[] encryptedBytes = Convert.FromBase64String(payload);

                byte[] originalKey = MacKey;
                // The key is always 16 bytes. A longer MacKey contributes its first 16 bytes, and
                // a shorter one is followed by zero bytes, so a 10-byte key becomes those 10 bytes
                // plus six zeros.
                byte[] paddedKey = new byte[16];
                // A new 16-byte array is used as the IV for every payload, so the sender must
                // encrypt with that same IV; under CBC a different IV corrupts only the first 16
                // bytes of the plaintext.
                byte[] ivValue = new byte[16];

                int minLength = originalKey.Length;
                if (minLength > paddedKey.Length) minLength = paddedKey.Length;

                Array.Copy(originalKey, paddedKey, minLength);

                aes.Key = paddedKey;
                aes.IV = ivValue;

                //Create decryptor object
                ICryptoTransform encryptor = aes.CreateDecryptor();
                // TransformFinalBlock processes the whole payload at once and strips the PKCS7
                // padding, throwing CryptographicException when the padding is invalid.
                byte[] responseBytes = encryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);

                // The inner command is decoded as UTF-8, whereas ReceiveMessage read the outer
                // envelope as ASCII.
                decrypted = Encoding.UTF8.GetString(responseBytes);
            }
            catch (Exception)
            {
                decrypted = string.Empty;
            }

            return decrypted;
        }
    }
}
