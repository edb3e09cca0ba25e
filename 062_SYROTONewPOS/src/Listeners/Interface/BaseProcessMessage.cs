/*
 * Shared base for listeners that turn XML event messages into typed messages and session state.
 * Subclasses implement ProcessAsync and ProcessSync and use the protected helpers for the rest.
 * These read an Event element into an AsyncMessage or SyncMessage, load shared context and product
 * prices into Global, and build the skip-message table from configuration. GetEncodedXmlString
 * escapes characters inside attribute values of a raw XML string. The static LastSyncMessageId
 * holds one sync message id for all instances alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using static SYROTO.Common.Constants;
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Configuration.Core;
using SYROTO.NewPOS.Communication;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Configuration.Entities;

namespace SYROTO.NewPOS.Listeners.Interface
{
    public abstract class BaseProcessMessage
    {
        /// <summary>
        /// Static and protected, so a change made by one subclass is seen by every processor;
        /// nothing in this class reads these two values.
        /// </summary>
        protected static int _barCodeRetry = 3;
        protected static double _barCodeDetectInterval = 15;

        protected string errorMsg = string.Empty;

        /// <summary>
        /// Each processor has its own queue; this class never adds to it or reads from it.
        /// </summary>
        protected Queue<string> WorkflowQueue = new Queue<string>();

        public abstract void ProcessAsync(XDocument messageXml);

        public abstract void ProcessSync(XDocument messageXml);

        /// <summary>
        /// Static, so one id is shared across all processors; it can be written here or through
        /// SetLastSyncMessageId and RemoveLastSyncMessageId.
        /// </summary>
        public static string LastSyncMessageId { get; set; }

        public static string GetEncodedXmlString(string xmlString)
        {
            string[] screenSpecialChars = DefaultValues.SpecialScreenChars;

            // These lengths bound the substrings tried when an '&' is met; Min and Max throw on an
            // empty array, so SpecialScreenChars must hold at least one entry.
            int screenSpecialCharsMinLength = screenSpecialChars.Min(s => s.Length);
            int screenSpecialCharsMaxLength = screenSpecialChars.Max(s => s.Length);

            string processedString = xmlString.Trim();
            // Input that is empty or all whitespace is returned untouched and untrimmed; otherwise
            // the result is built from the trimmed text.
            if (0 == processedString.Length)
            {
                return xmlString;
            }

            bool isXmlValueStarted = false;
            // The first character is copied before the loop because each step looks at the
            // previous one, so that character is never escaped.
            StringBuilder escapedXmlString = new StringBuilder(Convert.ToString(processedString[0]));
            char[] chars = processedString.ToCharArray();

            for (int i = 1; i < processedString.Length; i++)
            {
                char lastChar = chars[i - 1];
                char currentChar = chars[i];

                // A value opens only when a single or double quote directly follows '='; with a
                // space between, as in name= "a&b", the whole value is copied unescaped.
                if (!isXmlValueStarted && lastChar == '=')
                {
                    if (currentChar == '\"' || currentChar == '\'')
                    {
                        isXmlValueStarted = true;
                        escapedXmlString.Append(currentChar);
                        continue;
                    }
                }

                // Inside a value any quote closes it, whichever kind opened it, so in v="it's" the
                // apostrophe ends the value and the rest is copied as is.
                if (isXmlValueStarted && (currentChar == '\'' || currentChar == '\"'))
                {
                    isXmlValueStarted = false;
                    escapedXmlString.Append(currentChar);

                    continue;
                }

                if (isXmlValueStarted && (currentChar == '&'))
                {
                    bool shouldResolveXmlChar = true;
                    // An '&' is left alone when the text starting at it equals a
                    // SpecialScreenChars entry of any length from min to max; otherwise it becomes
                    // &amp;, so <P v="a&b"/> turns into <P v="a&amp;b"/> when no entry matches.
                    for (int j = screenSpecialCharsMinLength; j <= screenSpecialCharsMaxLength; j++)
                    {
                        if (screenSpecialChars.Contains(processedString.Substring(i, j)))
                        {
                            shouldResolveXmlChar = false;
                            break;
                        }
                    }

                    if (shouldResolveXmlChar)
                    {
                        escapedXmlString.Append("&amp;");
                        continue;
                    }
                }

                // Line breaks inside values become character references, since XML attribute-value
                // normalisation would otherwise turn literal CR and LF into spaces when parsed.
                if (isXmlValueStarted && (currentChar == '\r'))
                {
                    escapedXmlString.Append("&#xD;");
                    continue;
                }

                if (isXmlValueStarted && (currentChar == '\n'))
                {
                    escapedXmlString.Append("&#xA;");
                    continue;
                }

                // Everything outside values, including '&' and line breaks in element text, is
                // copied unchanged.
                escapedXmlString.Append(currentChar);
            }

            return escapedXmlString.ToString();
        }

        /// <summary>
        /// Reads every Parameter child of the Event element, in document order, into name/value
        /// pairs; each Parameter must carry both attributes, or reading .Value on the missing one
        /// throws.
        /// </summary>
        protected static AsyncMessage GetAsyncMessage(XContainer messageXml)
        {
            AsyncMessage response = new AsyncMessage();

            IEnumerable<WorkflowParameter> parameters =
                from w in
                    messageXml.Element("Event")
                        .Elements("Parameter")
                select new WorkflowParameter()
                {
                    Name = w.Attribute("name").Value,
                    Value = w.Attribute("value").Value
                };
            
            // ToList runs the query here, so any such error surfaces inside this call.
            response.Parameters.AddRange(parameters.ToList());
            return response;
        }

        protected static SyncMessage GetSyncMessage(XContainer messageXml)
        {
            SyncMessageType sType;
            // The event name is lowered with the invariant culture, so matching ignores case; a
            // name outside this list throws, with the whole message text in the error.
            switch (messageXml.Element("Event").Attribute("name").Value.ToLowerInvariant())
            {
                case "dlg_yesno_msg":
                    sType = SyncMessageType.YesNo;
                    break;
                case "dlg_simple_msg":
                    sType = SyncMessageType.Simple;
                    break;
                case "dlg_promptnum":
                    sType = SyncMessageType.PromptNumber;
                    break;
                case "dlg_pick_list":
                    sType = SyncMessageType.PickList;
                    break;
                case "dlg_pick_img":
                    sType = SyncMessageType.PickImage;
                    break;
                case "waiting_for":
                    sType = SyncMessageType.WaitingFor;
                    break;
                case "dlg_sys_insert_card":
                    sType = SyncMessageType.InsertCard;
                    break;
                case "dlg_sys_remove_card":
                    sType = SyncMessageType.RemoveCard;
                    break;
                case "ui_execute_click":
                    sType = SyncMessageType.ExecuteClick;
                    break;
                default:
                    throw new Exception("An unknown sync message was received from NewPOS: " + messageXml);
            }

            SyncMessage response = new SyncMessage() { Type = sType };

            // The id attribute is optional; without it ID is left unset.
            if (messageXml.Element("Event").Attribute("id") != null)
                response.ID = messageXml.Element("Event").Attribute("id").Value;

            // WaitingFor carries its data as the text of a Payload element, stored as a single
            // parameter named content; all other types read Parameter elements instead.
            if (response.Type == SyncMessageType.WaitingFor)
            {
                var content = messageXml.Element("Event").Element("Payload").Value;
                response.Parameters.Add(new WorkflowParameter("content", content));
            }
            else
            {
                var parameters = from w in messageXml.Element("Event").Elements("Parameter")
                    select new WorkflowParameter()
                    {
                        // Here type is optional and becomes an empty string when absent, whereas
                        // name and value must be present.
                        Name = w.Attribute("name").Value,
                        Value = w.Attribute("value").Value,
                        Type = w.Attribute("type") == null ? "" : w.Attribute("type").Value
                    };

                response.Parameters.AddRange(parameters);
            }

            return response;
        }

        protected void ProcessSharedContext(XDocument messageXml)
        {
            // Collects name and value from every Parameter at any depth under Event/SharedContext,
            // hands them in document order to Global.ProcessSharedContext, then records
            // SharedContextLoaded in the session.
            IEnumerable<XElement> contexts = messageXml.Element("Event")
                .Element("SharedContext")
                .Descendants("Parameter");

            if (contexts != null)
            {
                var sharedContext = new List<KeyValuePair<string, string>>();

                foreach (var context in contexts)
                {
                    sharedContext.Add(new KeyValuePair<string, string>(context.Attribute("name").Value,
                        context.Attribute("value").Value));
                }

                Global.ProcessSharedContext(sharedContext);

                Global.Session.Add("SharedContextLoaded", "true");
            }
        }

        protected void ProcessProductPrices(XDocument messageXml)
        {
            try
            {
                // The raw price message is stored before matching, so it is kept in the session
                // even when the button update below fails.
                Global.Session["ProductPrices"] = messageXml;

                ScreenDb screenDb = Global.Session.Get("ScreenDb") as ScreenDb;

                IEnumerable<XElement> products = messageXml.Element("Event")
                    .Element("Product")
                    .Descendants("Parameter");

                // Without a ScreenDb in the session no button is updated, though the message stays
                // stored.
                if (products != null && screenDb != null)
                {
                    foreach (var product in products)
                    {
                        foreach (Screen screen in screenDb.Screens)
                        {
                            if (screen.Buttons != null)
                            {
                                foreach (ProductButton button in screen.ProductButtons)
                                {
                                    if (button.Actions != null)
                                    {
                                        foreach (ButtonAction action in button.Actions)
                                        {
                                            if (action.WorkflowParameters != null)
                                            {
                                                // A button gets a price when one of its actions has
                                                // a workflow parameter keyed by the name held in the
                                                // shared context under KEY_PRODUCT_CODE, with a
                                                // value equal to the product's name attribute. For
                                                // example, a product with name "123" and value "2.5"
                                                // sets the formatted 2.5 on every such button whose
                                                // parameter holds 123. A later product with the same
                                                // name overwrites the earlier price.
                                                if (action.WorkflowParameters.ContainsKey(Global.SharedContext.Get("KEY_PRODUCT_CODE")) &&
                                                    action.WorkflowParameters[Global.SharedContext.Get("KEY_PRODUCT_CODE")] == product.Attribute("name").Value)
                                                {
                                                    button.ProductPrice = FormatHelper.FormatCurrency(product.Attribute("value").Value);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Failures are only logged and the caller carries on, so a message that fails
                // partway leaves some buttons updated and others not.
                LogHelper.Log.Error("Exception processing product prices: " + exp.ToString(), LogEventID.EventID.ProcessSyncMessageException);
            }
        }

        /// <summary>
        /// Builds a map from on-screen message text to a configured value, taken from the
        /// skipMessages setting. Entries are separated by '|', and each has the form text;value,
        /// with the text run through Translate_I18N. An entry with no value or an empty one maps to
        /// "-1". For "A;2|B", translated A maps to "2" and translated B maps to "-1".
        /// </summary>
        protected Dictionary<string, string> GetSkipMessageDictionary()
        {
            Dictionary<string, string> skipMessages = new Dictionary<string, string>();
            string skipMesagesConfig = Global.GetConfigUserInterface("skipMessages");

            string[] arrSkipMessages = skipMesagesConfig.Split('|');
            foreach (string msg in arrSkipMessages)
            {
                string translatedMessage = null;
                string[] arrMsg = msg.Split(';');
                // Besides real CR and LF, the literal two-character sequence backslash-n is also
                // replaced by a space when the flattened variant is built.
                string msgFromConfig = FormatHelper.Translate_I18N(arrMsg[0]);

                // also add the same message without any formatting characters
                string msgWithoutFormatting = msgFromConfig.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ").Replace("\\n", " ");

                if (arrMsg.Length > 1)
                {
                    translatedMessage = arrMsg[1];
                }

                if (!string.IsNullOrEmpty(translatedMessage))
                {
                    // Dictionary.Add throws on a repeated key, so two entries whose translated or
                    // flattened text is the same make the whole call fail.
                    skipMessages.Add(msgFromConfig, arrMsg[1]);

                    // also add the same message without any formatting characters
                    if (msgFromConfig != msgWithoutFormatting)
                    {
                        skipMessages.Add(msgWithoutFormatting, arrMsg[1]);
                    }
                }
                else
                {
                    skipMessages.Add(msgFromConfig, "-1");

                    // also add the same message without any formatting characters
                    if (msgFromConfig != msgWithoutFormatting)
                    {
                        skipMessages.Add(msgWithoutFormatting, "-1");
                    }
                }
            }
            return skipMessages;
        }

        public static void SetLastSyncMessageId(string lastSyncMessageId)
        {
            LastSyncMessageId = lastSyncMessageId;
        }

        /// <summary>
        /// Resets to null, the value the property holds before any id is set.
        /// </summary>
        public static void RemoveLastSyncMessageId()
        {
            LastSyncMessageId = null;
        }
    }
}
