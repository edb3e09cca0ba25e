/*
 * Turns UI_ACTION_FINISH event XML from the point-of-sale into session state and raised events.
 * HandleUiActionFinish sends actions listed in CONFIG_WORKFLOWS to
 * HandleConfigurationUiActionFinish. That method parses the payload into a database object, a
 * message dictionary or an outage document and stores it in Global.Session. Other actions go to
 * HandleWorkflowUiActionFinish, which extracts any order and grill components, attaches a matching
 * queued workflow callback and raises the finished events. Outage handling reads the ProductDb
 * already in the session, so PRODUCTS_DB must be processed before PROD_OUTAGE_DB for value meals
 * and coupons to be marked out.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using SYROTO.Common;
using SYROTO.NewPOS.Entities;
using SYROTO.NewPOS.Communication;
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Configuration.Core;
using SYROTO.NewPOS.Configuration.Entities;

namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// Holds no instance state; results are passed on through Global.Session,
    /// Global.WorkflowCallbacks and events raised by NewPOSHelper.
    /// </summary>
    internal static class KioskEventTranslator
    {
        /// <summary>
        /// XML Elements
        /// </summary>
        internal struct Elements
        {
            /// <summary>
            /// Event and Payload locate the wrapped payload text, which is itself parsed as a
            /// second XML document by the handlers below.
            /// </summary>
            internal const string Event = "Event";
            internal const string Parameter = "Parameter";
            internal const string Payload = "Payload";
            internal const string GrillInfo = "GrillInfo";
            internal const string Component = "Component";
            internal const string Language = "Language";
            internal const string Order = "Order";
            internal const string SharedContext = "SharedContext";
            internal const string Product = "Product";
            internal const string Sizes = "Sizes";
            internal const string SuggestedSales = "SuggestiveSales";
            internal const string Screen = "Screen";
            internal const string Promotion = "Promotion";
            internal const string PromoProduct = "PromoProduct";
            internal const string BYB = "BYB";
            internal const string Offer = "Offer";
        }

        /// <summary>
        /// XML Attributes
        /// </summary>
        internal struct Attributes
        {
            /// <summary>
            /// Read from the Event element: action selects the handler, status marks configuration
            /// results as failed, and updateOrder is parsed as a boolean.
            /// </summary>
            internal const string Type = "type";
            internal const string Action = "action";
            internal const string Status = "status";
            internal const string Name = "name";
            internal const string Id = "id";
            internal const string Value = "value";
            internal const string IsSelected = "isSelected";
            internal const string UpdateOrder = "updateOrder";
        }

        /// <summary>
        /// Takes in a string of POS_MESSAGES database output and splits it into usable parts
        /// in a dictionary.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static Dictionary<string, string> ParsePosMessages(string source)
        {
            // The first occurrence of a key wins; later lines with the same key are ignored by the
            // ContainsKey check below.
            Dictionary<string, string> posMessages = new Dictionary<string, string>();

            List<string> sourceParts = source.Split('\n').ToList();
            foreach (string p in sourceParts)
            {
                // Skips comment lines starting with '#', blank or whitespace-only lines, and lines
                // containing no '=' at all.
                if (!p.StartsWith("#") && !string.IsNullOrEmpty(p.Trim()) && p.IndexOf("=") != -1)
                {
                    // The key is the text before the first '=' and is not trimmed. The value is
                    // the next '='-separated piece, passed through DecodeXMLEntities, so
                    // "TITLE=Welcome" gives the entry TITLE -> Welcome.
                    string key = p.Split('=')[0];
                    string value = p.Split('=')[1];
                    if (!posMessages.ContainsKey(key))
                    {
                        posMessages.Add(key, Common.XmlHelper.DecodeXMLEntities(value));
                    }
                }
            }

            return posMessages;
        }
        
        /// <summary>
        /// Parses out the actual configuration from the pos end. This happens in the configuration
        /// initialization step
        /// </summary>
        /// <param name="messageXml"></param>
        public static void HandleConfigurationUiActionFinish(XDocument messageXml)
        {
            // Determine the config we're processing and store it in the session
            string payload = messageXml.Element(Elements.Event).Element(Elements.Payload).Value;

            // A missing status attribute counts as success; the lower-cased value is only
            // compared, against "fail", in the product outage case.
            string payloadStatus;
            if (messageXml.Element(Elements.Event).Attribute(Attributes.Status) != null)
            {
                payloadStatus = messageXml.Element(Elements.Event).Attribute(Attributes.Status).Value.ToLowerInvariant();
            }
            else
            {
                payloadStatus = "success";
            }


            // Enum.Parse ignores case, matching the lower-cased CONFIG_WORKFLOWS check in
            // HandleUiActionFinish. An action name that is not a WorkflowName leaves Unknown,
            // which falls to the default case and throws.
            WorkflowName actionType = WorkflowName.Unknown;
            try
            {
                actionType = (WorkflowName)Enum.Parse(typeof(WorkflowName), messageXml.Element(Elements.Event).Attribute(Attributes.Action).Value, true);
            }
            catch (ArgumentException) { }

            switch (actionType)
            {
                case WorkflowName.SCREEN:
                    // The byte order mark is stripped from the payload text before the database
                    // objects are built from it.
                    payload = XmlHelper.StripByteOrderMark(payload);
                    ScreenDb screens = new ScreenDb(payload);
                    Global.Session.Add(SessionVariables.ScreenDb, screens);
                    break;
                case WorkflowName.PRODUCTS_DB:
                    payload = XmlHelper.StripByteOrderMark(payload);
                    ProductDb productsDb = new ProductDb(payload);
                    Global.Session.Add(SessionVariables.ProductDb, productsDb);
                    break;
                case WorkflowName.STORE_DB:
                    payload = XmlHelper.StripByteOrderMark(payload);
                    StoreDb storeDb = new StoreDb(payload);
                    Global.Session.Add(SessionVariables.StoreDb, storeDb);
                    break;
                case WorkflowName.POS_DB:
                    payload = XmlHelper.StripByteOrderMark(payload);
                    PosDb posDb = new PosDb(payload);
                    Global.Session.Add(SessionVariables.PosDb, posDb);
                    break;
                case WorkflowName.NAMES_DB:
                    payload = XmlHelper.StripByteOrderMark(payload);
                    NamesDb namesDb = new NamesDb(payload);
                    Global.Session.Add(SessionVariables.NamesDb, namesDb);
                    break;
                case WorkflowName.POS_MESSAGES:
                    // This payload is treated as key=value text lines rather than parsed as XML.
                    var posMessages = ParsePosMessages(payload);
                    Global.Session.Add(SessionVariables.PosMessages, posMessages);
                    break;
                case WorkflowName.PROD_OUTAGE_DB:
                    payload = XmlHelper.StripByteOrderMark(payload);

                    // Both a reported failure and an unparsable payload fall back to an empty
                    // ProdOutageDb document, so the code below always works on a document with
                    // that root and then sees zero outages.
                    XDocument productsOutage = null;
                    
                    try
                    {
                        if (payloadStatus == "fail")
                        {
                            // payload ALWAYS empty on fail because POS raises exception due to not having any outages to report
                            productsOutage = XDocument.Parse("<?xml version=\"1.0\" encoding=\"UTF-8\"?><ProdOutageDb />");
                        }
                        else
                        {
                            productsOutage = XDocument.Parse(payload);
                        }
                    }
                    catch
                    {
                        LogHelper.Log.WarnFormat("[EVT] - Error parsing product outages. Outage content: [{0}]", payload, LogEventID.EventID.EventKETProductOutagesParse);
                        productsOutage = XDocument.Parse("<?xml version=\"1.0\" encoding=\"UTF-8\"?><ProdOutageDb />");
                    }

                    // Runs before the document is stored and its codes collected, so value meals
                    // and coupons derived as out appear in both the session copy and the raised
                    // event.
                    AddValueMealsOrCouponsToOutagesIfComponentIsOut(productsOutage);

                    Global.Session.Add(SessionVariables.ProductOutages, productsOutage);

                    // Collects the code attribute of every Product element anywhere in the
                    // document, including those just added; the same list is stored as the delayed
                    // outages and sent with the event.
                    List<string> outagesCollection = productsOutage.Descendants(XmlConstants.Product).Select(x => x.Attribute(XmlConstants.Code).Value).ToList();
                    Global.Session.Add(SessionVariables.DelayedProductOutages, outagesCollection);
                    NewPOSHelper.RaiseNewProductOutages(new ProductOutageEventArgs { ProductOutages = outagesCollection });

                    break;
                default:
                    // Reached for Unknown and for any WorkflowName without a case here.
                    throw new Exception("Unknown WorkflowName for configuration workflow event.");
            }
        }

        /// <summary>
        /// Retrieves the Order object from the message. Used when a UI_ACTION_FINISH message 
        /// is handled
        /// </summary>
        /// <param name="messageXml"></param>
        /// <returns></returns>
        private static Order GetOrder(XContainer messageXml)
        {
            // The payload element holds XML as text, so it is parsed again. Only the first Order
            // element found anywhere in it is used, and First throws when none exists, which is
            // why the caller checks for an Order first.
            var payload = messageXml.Element(Elements.Event).Element(Elements.Payload).Value;

            XDocument doc = XDocument.Parse(payload);

            return new Order(doc.Descendants(Elements.Order).First());
        }

        private static IEnumerable<GrillComponent> GetGrillComponents(XContainer messageXml)
        {
            var payload = messageXml.Element(Elements.Event).Element(Elements.Payload).Value;

            XDocument doc = XDocument.Parse(payload);

            // Reads only the Component children of a GrillInfo root element. The query is
            // deferred, so GrillComponent objects are built when the caller enumerates it.
            return from p in doc.Element(Elements.GrillInfo).Elements(Elements.Component)
                   select new GrillComponent(p);
        }

        /// <summary>
        /// Handle a UI_ACTION_FINISH message coming from the Point-of-Sale application
        /// </summary>
        /// <param name="messageXml"></param>
        private static void HandleWorkflowUiActionFinish(XDocument messageXml)
        {
            try
            {
                // Starts empty; the action is compared below both to the initialize workflow and
                // to the queued callback's workflow name.
                string action = string.Empty;
                try
                {
                    action = messageXml.Element(Elements.Event).Attribute(Attributes.Action).Value;
                }
                catch (ArgumentException) { }

                var workflowFinishedEventArgs = new WorkflowActionFinishedEventArgs();

                // The UI-initialize workflow only triggers the shared-context layout event. Every
                // other action may carry an order and grill components in its payload.
                if (action != "WF_SYROTO_UIInitialize")
                {
                    // if there is a payload
                    if (!messageXml.Element(Elements.Event).Element(Elements.Payload).IsEmpty)
                    {
                        var payloadXDoc = XDocument.Parse(messageXml.Element(Elements.Event).Element(Elements.Payload).Value);

                        // if there is an order, get it
                        if (payloadXDoc.Descendants(Elements.Order).Count() > 0)
                        {
                            // GetOrder parses the same payload text again and takes its first
                            // Order.
                            workflowFinishedEventArgs.CurrentOrder = GetOrder(messageXml);

                            // bool.TryParse leaves updateOrder false for anything other than a
                            // case-insensitive true or false, so only an explicit true asks for
                            // the order to be updated.
                            var strUpdateOrder = messageXml.Element(Elements.Event).Attribute(Attributes.UpdateOrder).Value;
                            bool updateOrder;
                            bool.TryParse(strUpdateOrder, out updateOrder);
                            workflowFinishedEventArgs.UpdateOrder = updateOrder;
                        }

                        if (payloadXDoc.Descendants(Elements.GrillInfo).Count() > 0)
                        {
                            // ToList builds every GrillComponent now, rather than each time a
                            // handler enumerates the list.
                            workflowFinishedEventArgs.GrillComponents = GetGrillComponents(messageXml).ToList();
                        }
                    }
                }
                else
                {
                    NewPOSHelper.RaiseSetLayoutSharedContext();
                }

                // The head of Global.WorkflowCallbacks is dequeued only when its WorkflowName
                // equals this action, so callbacks queued for other workflows stay in place and
                // keep their order.
                WorkflowCallbackContainer cbc = Global.WorkflowCallbacks.Peek();
                if (cbc != null && cbc.WorkflowName == action)
                {
                    LogHelper.Log.DebugFormat("Dequeueing callback for the workflow: {0}", action);
                    workflowFinishedEventArgs.Callback = Global.WorkflowCallbacks.Dequeue();
                }

                // Both handlers receive the same args object, and the value meal screen update is
                // raised before the general workflow-finished event.
                NewPOSHelper.RaiseUpdateValueMealScreen(workflowFinishedEventArgs);
                NewPOSHelper.RaiseWorkflowActionFinished(workflowFinishedEventArgs);
            }
            catch (Exception exception)
            {
                // Logged here and rethrown; HandleUiActionFinish then logs it once more before
                // rethrowing.
                SYROTO.Common.Logging.LogHelper.Log.ErrorFormat("Exception handling workflow action finished message: {0}", exception.ToString(), LogEventID.EventID.EventKETHandleWorkflowFinished);
                throw;
            }
        }

        /// <summary>
        /// Parse a UI_ACTION_FINISH message from NewPOS
        /// </summary>
        /// <param name="messageXml"></param>
        public static void HandleUiActionFinish(XDocument messageXml)
        {
            try
            {
                var action = messageXml.Element(Elements.Event).Attribute(Attributes.Action).Value;
                // CONFIG_WORKFLOWS holds lower-cased enum names, so this test is case-insensitive,
                // like the Enum.Parse in the configuration handler. An empty action goes to the
                // workflow handler.
                if (!string.IsNullOrEmpty(action) && CONFIG_WORKFLOWS.Contains(action.ToString().ToLowerInvariant()))
                {
                    HandleConfigurationUiActionFinish(messageXml);
                }
                else
                {
                    HandleWorkflowUiActionFinish(messageXml);
                }
            }
            catch (Exception exception)
            {
                SYROTO.Common.Logging.LogHelper.Log.ErrorFormat("Exception parsing a UI_ACTION_FINISH message: {0}", exception.ToString(), LogEventID.EventID.EventKETHandleWorkflowFinished);
                throw;
            }
        }

        /// <summary>
        /// Seven configuration workflow names, each with a matching case in
        /// HandleConfigurationUiActionFinish, lower-cased once when the class is initialized.
        /// </summary>
        private static readonly string[] CONFIG_WORKFLOWS =
        {
            WorkflowName.PRODUCTS_DB.ToString().ToLowerInvariant(),
            WorkflowName.POS_DB.ToString().ToLowerInvariant(),
            WorkflowName.STORE_DB.ToString().ToLowerInvariant(),
            WorkflowName.SCREEN.ToString().ToLowerInvariant(),
            WorkflowName.POS_MESSAGES.ToString().ToLowerInvariant(),
            WorkflowName.NAMES_DB.ToString().ToLowerInvariant(),
            WorkflowName.PROD_OUTAGE_DB.ToString().ToLowerInvariant()
        };

        /// <summary>
        /// Marks a value meal or coupon as out when any product in its composition is out. Nothing
        /// is added when no ProductDb is in the session yet.
        /// </summary>
        private static void AddValueMealsOrCouponsToOutagesIfComponentIsOut(XDocument outages)
        {
            ProductDb productsDb = Global.Session.Get(SessionVariables.ProductDb) as ProductDb;
            // Elements is a deferred query over the live document, so Product elements appended in
            // the loop are seen by later checks and a product code is not appended twice.
            IEnumerable<XElement> productsOut = outages.Element("ProdOutageDb").Elements(XmlConstants.Product);
            if (productsDb == null) return;

            foreach (Product prod in productsDb.FindAll(p => p.Class == ProductClass.Value_Meal || p.Class == ProductClass.Coupons))
            {
                List<Configuration.Entities.Product.Component> comp = prod.Composition;
                // For example, with product 101 out and value meal 5001 listing 101 in its
                // composition, a Product element with code 5001 is appended unless 5001 is already
                // listed.
                if (comp.Any(c => productsOut.Any(p => p.Attribute(XmlConstants.Code).Value == c.ProductCode.ToString())))
                {
                    if (!productsOut.Any(p => p.Attribute(XmlConstants.Code).Value == prod.Code.ToString()))
                    {
                        var productOut = new XElement(XmlConstants.Product);
                        productOut.SetAttributeValue(XmlConstants.Code, prod.Code);
                        outages.Element("ProdOutageDb").Add(productOut);
                    }
                }
            }
        }

        private static void UpdateSoldOutProductsInScreenDbAndUI(List<string> productsOutage)
        {
            ScreenDb screenDb = Global.Session.Get(SessionVariables.ScreenDb) as ScreenDb;
            if (screenDb != null)
            {
                foreach (Screen screen in screenDb.Screens)
                {
                    foreach (ProductButton button in screen.ProductButtons)
                    {
                        ButtonAction buttonAction = button.Actions.FirstOrDefault(action => 
                            action.WorkflowParameters != null && 
                            action.WorkflowParameters.ContainsKey(Global.SharedContext.Get(SharedContextKeys.KEY_PRODUCT_CODE)));
                        if (buttonAction != null)
                        {
                            string productCode = buttonAction.WorkflowParameters[Global.SharedContext.Get(SharedContextKeys.KEY_PRODUCT_CODE)];
                            if (!string.IsNullOrEmpty(productCode))
                            {
                                button.IsSoldOut = productsOutage.Contains(productCode);
                            }
                        }
                    }
                }
            }
        }
    }
}
