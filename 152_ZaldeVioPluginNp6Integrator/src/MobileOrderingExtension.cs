/*
 * Exposes mobile-ordering operations to the NP6 integrator as named commands. The constructor
 * pairs each command name with a handler; OnStarting registers them all on the integrator instance
 * and OnStopping unregisters the same pairs. A handler typically pulls an XML order out of the
 * message's Payload element and takes a key either from that order's shortCode and longCode or
 * from a named Parameter. It then forwards the call to the imported IMobileOrdering service and
 * returns the service's string through the out parameter, together with an EvcNp6 status code.
 * OnStarting also decides whether this node loads the MobileOrdering plugin, then patches the
 * OperationMode configuration section with store-level values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Events;
using ZaldeVio.Contracts.PosContracts.MobileOrdering;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Newtonsoft.Json;
using System.Text;

namespace ZaldeVio.Plugin.Np6Integrator
{
    [Export(typeof(INp6IntegratorExtension))]
    [RequirePlugin("MobileOrdering")]
    internal class MobileOrderingExtension : Np6IntegratorExtensionBase
    {
        /// <summary>
        /// Built once in the constructor and never replaced, so OnStopping unregisters exactly the
        /// delegate instances OnStarting registered.
        /// </summary>
        internal readonly IList<KeyValuePair<string, ZaldeVioCommand>> Commands;
        /// <summary>
        /// Set in OnStarting. IsWayNode and the configuration reads depend on it, so they must run
        /// after it is assigned.
        /// </summary>
        private INp6IntegratorPlugin _instance;

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMicrokernel Microkernel { get; set; }

        [Import]
        internal IMobileOrdering MobileOrdering { get; set; }

        [Import]
        public IConfigurationManager ConfigurationManager { get; set; }

        public MobileOrderingExtension()
        {
            // Gives the handlers a logger that accepts calls until composition sets the imported
            // one.
            Logger = new EmptyLogger();

            this.Commands = new List<KeyValuePair<string, ZaldeVioCommand>>()
                            {
                                new KeyValuePair<string, ZaldeVioCommand>("DoFoeStoreStaging", this.StoreAtStaging),
                                new KeyValuePair<string, ZaldeVioCommand>("TransferFromStaging", this.GetFromStaging),
                                new KeyValuePair<string, ZaldeVioCommand>("IsThereStagingOrder", this.IsThereStagingOrder),
                                new KeyValuePair<string, ZaldeVioCommand>("ProcessRecallOrder", this.ProcessRecallOrder),
                                new KeyValuePair<string, ZaldeVioCommand>("ProcessOrderFinalized", this.ProcessOrderFinalized),
                                new KeyValuePair<string, ZaldeVioCommand>("ProcessListOrders", this.ProcessListOrders),
                                new KeyValuePair<string, ZaldeVioCommand>("ProcessSearchSpecificOrder", this.ProcessSearchSpecificOrder),
                                new KeyValuePair<string, ZaldeVioCommand>("UpdateOrderStatus", this.UpdateOrderStatus),
                                new KeyValuePair<string, ZaldeVioCommand>("GetListOfTransferredOrders", this.GetListOfTransferredOrders),
                                new KeyValuePair<string, ZaldeVioCommand>("DeleteTransferredOrder", this.DeleteTransferredOrder),
                                new KeyValuePair<string, ZaldeVioCommand>("CancelMobileOrder", this.CancelMobileOrder),
                                new KeyValuePair<string, ZaldeVioCommand>("IsOrderAlreadyRecalled", this.IsOrderAlreadyRecalled)
                            };
        }

        /// <summary>
        /// The status comes from the service's reply: "order_already_recalled" and
        /// "order_not_available_to_recall" map to their own error codes, and any other reply is
        /// success. A missing or unparseable payload yields MSG_ERR_ZALDEVIOCOMMAND and a missing
        /// shortCode or longCode yields MSG_ERR_KEYCODE; both return an empty response and make no
        /// service call.
        /// </summary>
        public int IsOrderAlreadyRecalled(XElement zaldeviomessage, out string response)
        {
            var order = ParseMobileOrderingOrder(zaldeviomessage);
            if (order == null)
            {
                response = string.Empty;
                return (int)EvcNp6.MSG_ERR_ZALDEVIOCOMMAND;
            }

            var key = ParseKeyCodeFromOrder(order);
            if (key == null)
            {
                response = string.Empty;
                return (int)EvcNp6.MSG_ERR_KEYCODE;
            }

            response = MobileOrdering.ProcessIsOrderAlreadyRecalled(key);
            Logger.WriteDebug("Executing ProcessIsOrderAlreadyRecalled key: {0} Response: {1}".Fmt(key, response));

            if (response == "order_already_recalled")
            {
                return (int)EvcNp6.MSG_ERR_ORDER_ALREADY_RECALLED;
            }

            if (response == "order_not_available_to_recall")
            {
                return (int)EvcNp6.MSG_ERR_ORDER_NOT_AVAILABLE_TO_RECALL;
            }

            return (int)EvcNp6.MSG_RET_SUCCESS;
        }

        /// <summary>
        /// Takes the key from the "key" Parameter rather than from an order. A missing parameter is
        /// passed on as null, and the result is success whatever the service replies.
        /// </summary>
        public int CancelMobileOrder(XElement zaldeviomessage, out string response)
        {
            var key = GetParameterFromMessage(zaldeviomessage, "key");

            response = MobileOrdering.ProcessCancelMobileOrder(key);
            Logger.WriteDebug("Executing ProcessCancelMobileOrder key: {0} Response: {1}".Fmt(key, response));

            return (int)EvcNp6.MSG_RET_SUCCESS;
        }

        /// <summary>
        /// Ignores the message entirely and returns the service's reply as is.
        /// </summary>
        public int GetListOfTransferredOrders(XElement zaldeviomessage, out string response)
        {
            response = MobileOrdering.ProcessGetListOfTransferredOrders();
            Logger.WriteDebug("Executing GetListOfTransferredOrders Response: {0}".Fmt(response));
            return (int)EvcNp6.MSG_RET_SUCCESS;
        }

        public int DeleteTransferredOrder(XElement zaldeviomessage, out string response)
        {
            // As in CancelMobileOrder, a missing key reaches the service as null.
            var key = GetParameterFromMessage(zaldeviomessage, "key");
            response = MobileOrdering.ProcessDeleteTransferredOrder(key);
            Logger.WriteDebug("Executing DeleteTransferredOrder Response: {0}".Fmt(response));

            return (int)EvcNp6.MSG_RET_SUCCESS;
        }

        public int GetFromStaging(XElement zaldeviomessage, out string response)
        {
            var order = ParseMobileOrderingOrder(zaldeviomessage);
            if (order == null)
            {
                response = string.Empty;
                return (int)EvcNp6.MSG_ERR_ZALDEVIOCOMMAND;
            }

            var key = ParseKeyCodeFromOrder(order);
            if (key == null)
            {
                response = string.Empty;
                return (int)EvcNp6.MSG_ERR_KEYCODE;
            }

            var storedOrderKey = GetParameterFromMessage(zaldeviomessage, "storedOrderKey");

            // When the message carries a storedOrderKey parameter, it is copied onto the first
            // Order element of the parsed order, so the service receives it as part of the order.
            // If the order has no Order element, the value is dropped.
            if (storedOrderKey != null)
            {
                var child = order.Descendants(XName.Get("Order")).FirstOrDefault();
                child?.Add(new XAttribute(XName.Get("storedOrderKey"), storedOrderKey));
            }

            response = MobileOrdering.ProcessGetFromStagingRequest(order, key);

            Logger.WriteDebug("Executing GetFromStaging key: {0} Response: {1}".Fmt(key, response));

            // Only "order_already_recalled" maps to an error here; other replies, including
            // "order_not_available_to_recall", count as success.
            return response == "order_already_recalled" ?
                         (int)EvcNp6.MSG_ERR_ORDER_ALREADY_RECALLED :
                         (int)EvcNp6.MSG_RET_SUCCESS;
        }

        /// <summary>
        /// Uses the same payload and key checks as the other order handlers. Once they pass it
        /// returns MSG_RET_SUCCESS, and the outcome is carried only in the response string.
        /// </summary>
        public int StoreAtStaging(XElement zaldeviomessage, out string response)
        {
            var order = ParseMobileOrderingOrder(zaldeviomessage);
            if (order == null)
            {
                response = string.Empty;
                return (int)EvcNp6.MSG_ERR_ZALDEVIOCOMMAND;
            }

            var key = ParseKeyCodeFromOrder(order);
            if (key == null)
            {
                response = string.Empty;
                return (int)EvcNp6.MSG_ERR_KEYCODE;
            }

            response = MobileOrdering.ProcessStoreAtStagingRequest(order, key);
            Logger.WriteDebug("Executing StoreAtStaging key: {0} Response: {1}".Fmt(key, response));

            return (int)EvcNp6.MSG_RET_SUCCESS;
        }

        public int IsThereStagingOrder(XElement zaldeviomessage, out string response)
        {
            // The message is not read and nothing is logged.
            response = MobileOrdering.ProcessIsThereStagingOrder();

            return (int)EvcNp6.MSG_RET_SUCCESS;
        }

        public int ProcessRecallOrder(XElement zaldeviomessage, out string response)
        {
            var order = ParseMobileOrderingOrder(zaldeviomessage);
            if (order == null)
            {
                response = string.Empty;
                return (int)EvcNp6.MSG_ERR_ZALDEVIOCOMMAND;
            }

            // Unlike the staging handlers, the key comes from the "key" Parameter, not from the
            // order's codes, and its absence is reported as MSG_ERR_PARAMETERS.
            var key = GetParameterFromMessage(zaldeviomessage, "key");
            if (key == null)
            {
                response = string.Empty;
                return (int)EvcNp6.MSG_ERR_PARAMETERS;
            }

            response = MobileOrdering.ProcessRecallOrder(order, key);
            Logger.WriteDebug("Executing ProcessRecallOrder key: {0} Response: {1}".Fmt(key, response));

            return (int)EvcNp6.MSG_RET_SUCCESS;
        }

        public int ProcessOrderFinalized(XElement zaldeviomessage, out string response)
        {
            var order = ParseMobileOrderingOrder(zaldeviomessage);
            var encodedReceipt = GetParameterFromMessage(zaldeviomessage, "receipt");

            ReceiptVallero receipt = null;
            // The receipt parameter is read as base64 of UTF-8 JSON for ReceiptVallero. A missing
            // parameter, bad base64 or bad JSON throws inside the try, is logged at debug level
            // and leaves receipt null, so the service then gets null receipt data and parameters.
            // Parsing runs before the order check, so these log lines can appear even when the
            // call then fails for a missing order.
            try
            {
                receipt = JsonConvert.DeserializeObject<ReceiptVallero>(Encoding.UTF8.GetString(Convert.FromBase64String(encodedReceipt)));
            }
            catch (Exception ex)
            {
                Logger.WriteDebug($"[Mobile Ordering] {ex.Message}.");
                Logger.WriteDebug($"[Mobile Ordering] Error parsing receipt {encodedReceipt}.");
            }

            if (order == null)
            {
                response = string.Empty;
                return (int)EvcNp6.MSG_ERR_ZALDEVIOCOMMAND;
            }

            // Reads shortCode and longCode from the root element of the payload itself, not from a
            // nested Order element. If either is absent the key is null and is still passed to the
            // service.
            var key = ParseKeyCodeFromView(order);

            response = MobileOrdering.ProcessOrderFinalized(order, key, receipt?.ReceiptData, receipt?.Parameters);
            Logger.WriteDebug("Executing ProcessOrderFinalized key: {0} Response: {1}".Fmt(key, response));

            return (int)EvcNp6.MSG_RET_SUCCESS;
        }

        public int ProcessListOrders(XElement zaldeviomessage, out string response)
        {
            // lastRecalledOrderKey is optional; when it is absent, null is passed to the service.
            var lastOrder = GetParameterFromMessage(zaldeviomessage, "lastRecalledOrderKey");

            response = MobileOrdering.ProcessListOrders(lastOrder);
            Logger.WriteDebug("Executing ProcessListOrders lastRecalledOrderKey:{0} Response: {1}".Fmt(lastOrder, response));

            return (int)EvcNp6.MSG_RET_SUCCESS;
        }

        public int ProcessSearchSpecificOrder(XElement zaldeviomessage, out string response)
        {
            // A missing key parameter reaches the service as null.
            var orderKey = GetParameterFromMessage(zaldeviomessage, "key");

            response = MobileOrdering.ProcessSearchSpecificOrder(orderKey);
            Logger.WriteDebug("Executing ProcessSearchSpecificOrder key:{0} Response: {1}".Fmt(orderKey, response));

            return (int)EvcNp6.MSG_RET_SUCCESS;
        }

        public int UpdateOrderStatus(XElement zaldeviomessage, out string response)
        {
            var order = ParseMobileOrderingOrder(zaldeviomessage);
            if (order == null)
            {
                response = string.Empty;
                return (int)EvcNp6.MSG_ERR_ZALDEVIOCOMMAND;
            }

            var key = ParseKeyCodeFromOrder(order);
            if (key == null)
            {
                response = string.Empty;
                return (int)EvcNp6.MSG_ERR_KEYCODE;
            }

            // status is false when the order has no Order element. Otherwise it comes from the
            // boundaryStatus attribute, with false passed as the default.
            var status = ParseStatusFromOrder(order);

            response = MobileOrdering.ProcessUpdateOrderStatus(key, status);

            return (int)EvcNp6.MSG_RET_SUCCESS;
        }

        private static bool ParseStatusFromOrder(XContainer order)
        {
            var child = order.Descendants(XName.Get("Order")).FirstOrDefault();
            return child != null && child.GetAttribute<bool>("boundaryStatus", false);
        }

        /// <summary>
        /// Returns the value attribute of the first Parameter element whose name attribute equals
        /// parameter. Any exception, including First finding no match, is turned into null, which
        /// callers treat as absent.
        /// </summary>
        private static string GetParameterFromMessage(XContainer zaldeviomessage, string parameter)
        {
            try
            {
                var paramElement = zaldeviomessage.Descendants(XName.Get("Parameter"))
                                         .First(c => c.Attribute("name").Value == parameter);

                return paramElement.Attribute("value").Value;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Descendants excludes the element itself, so the Order element must be nested inside the
        /// parsed root. The key is shortCode followed by longCode with no separator: shortCode "A7"
        /// and longCode "12345" give "A712345".
        /// </summary>
        private static string ParseKeyCodeFromOrder(XContainer order)
        {
            var secureOrder = order.Descendants(XName.Get("Order")).FirstOrDefault();

            if (secureOrder == null)
            {
                return null;
            }

            var shortCode = secureOrder.Attribute("shortCode");
            var longCode = secureOrder.Attribute("longCode");

            if (shortCode == null || longCode == null)
            {
                return null;
            }

            return shortCode.Value + longCode.Value;
        }

        private static string ParseKeyCodeFromView(XElement view)
        {
            var shortCode = view.Attribute("shortCode");
            var longCode = view.Attribute("longCode");

            if (shortCode == null || longCode == null)
            {
                return null;
            }

            return shortCode.Value + longCode.Value;
        }

        /// <summary>
        /// The order is carried as XML text inside Payload, not as child elements, so the first
        /// Payload's text is parsed on its own. Returns null when there is no Payload, when its
        /// text is empty, or when parsing fails; only the last case is logged.
        /// </summary>
        private XElement ParseMobileOrderingOrder(XContainer zaldeviomessage)
        {
            var payloadElement = zaldeviomessage.Descendants(XName.Get("Payload")).FirstOrDefault();
            var xmlOrder = payloadElement?.Value;

            if (string.IsNullOrEmpty(xmlOrder))
            {
                return null;
            }

            XElement order;
            try
            {
                order = XElement.Parse(xmlOrder);
            }
            catch (Exception ex)
            {
                Logger.WriteDebug($"[Mobile Ordering] {ex.Message}.");
                Logger.WriteDebug($"[Mobile Ordering] Error parsing view {xmlOrder}.");
                return null;
            }
            return order;
        }

        private void LoadMobileOrderingPlugin()
        {
            // The plugin does not run when demoted, is replicated on failover and loads a single
            // instance.
            var topologyOptions = new PluginTopologyOptions(false, true, true);
            // Called only from OnStarting, once the node check there has passed.
            Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.MobileOrdering.dll", null, true, topologyOptions);
        }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            _instance = instance;

            // Registration happens before the node check, so the commands stay registered even on
            // a node that returns early without loading the plugin.
            this.Commands.ForEach(cmd => instance.RegisterZaldeVioCommand(cmd.Key, cmd.Value));

            // A node with a WAY service always loads the plugin; any other node loads it only if
            // it has a PST service.
            if (!IsWayNode())
            {
                var posService = instance.GetServices("PST").FirstOrDefault();
                if (string.IsNullOrWhiteSpace(posService))
                {
                    Logger.WriteDebug("[Mobile Ordering] This instance does not have a PST service, so MobileOrdering Failover will not run");
                    return;
                }
                else
                {
                    Logger.WriteDebug("[Mobile Ordering] This instance has a PST service, so MobileOrdering Failover shall run here");
                }
            }

            LoadMobileOrderingPlugin();

            // Without an OperationMode section the plugin stays loaded but no parameters are
            // patched.
            var section = ConfigurationManager.ReadSection("OperationMode");
            if (section == null)
            {
                return;
            }

            // OperationMode Parameters section might have some missing parameters
            // that may be required by MobileOrdering plugin
            var missingParameters = new List<Parameter>(section.Parameters);

            // Each override below applies only when the store-level value is non-blank and the
            // section already holds a parameter of that name. Find returns the section's own
            // Parameter objects from the copied list, so setting ValueString changes the section
            // that UpdateSection receives.
            var cleanupTimeoutInMilliseconds = _instance.GetConfigurationParam("Store.wide",
                "OperationMode", "foundationalCheckInCleanUpTimeout", string.Empty);
            if (!string.IsNullOrWhiteSpace(cleanupTimeoutInMilliseconds))
            {
                // Find returns null when the section lacks this parameter, in which case the
                // store value is not applied.
                var cleanupTimeoutParameter = missingParameters.Find(x => x.Name == "foundationalCheckInCleanUpTimeout");
                if (cleanupTimeoutParameter != null) cleanupTimeoutParameter.ValueString = cleanupTimeoutInMilliseconds;
            }

            // The minutes-based timeout is read and applied independently, so both timeouts can be
            // set in the same start-up.
            var cleanupTimeoutInMinutes = _instance.GetConfigurationParam("Store.wide",
                "OperationMode", "foundationalCheckInCleanUpTimeoutInMinutes", string.Empty);
            if (!string.IsNullOrWhiteSpace(cleanupTimeoutInMinutes))
            {
                var cleanupMinutesParameter = missingParameters.Find(x => x.Name == "foundationalCheckInCleanUpTimeoutInMinutes");
                if (cleanupMinutesParameter != null) cleanupMinutesParameter.ValueString = cleanupTimeoutInMinutes;
            }

            // StoreId comes from the store profile's StoreDetails rather than from store-wide
            // configuration.
            var storeId = _instance.GetStoreProfileConfig("StoreDetails", "StoreId", "");
            if (!string.IsNullOrWhiteSpace(storeId))
            {
                var storeIdParameter = missingParameters.Find(x => x.Name == "StoreId");
                if (storeIdParameter != null) storeIdParameter.ValueString = storeId;
            }

            // Update configuration service with the missing OperationMode Parameters section
            ConfigurationManager.UpdateSection(section, false, true, true);
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            // Uses the same name and delegate pairs as registration.
            Commands.ForEach(cmd => instance.UnregisterZaldeVioCommand(cmd.Key, cmd.Value));
        }

        /// <summary>
        /// True when the integrator reports a WAY service; an empty list, or a null first entry,
        /// counts as absent. Relies on _instance, so it is only valid after OnStarting has stored
        /// it.
        /// </summary>
        private bool IsWayNode()
        {
            var posService = _instance.GetServices("WAY").FirstOrDefault();

            if (posService == null)
            {
                Logger.WriteDebug("[Mobile Ordering] WAY service not detected");
                return false;
            }

            return true;
        }
    }
}
