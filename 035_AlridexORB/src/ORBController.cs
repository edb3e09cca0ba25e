/*
 * Runs the order-ready display. On init it reads display settings, per-column layout and one or
 * more content schedules from properties. On each HOME or REFRESH command it reconciles the
 * incoming ready and served order messages against two static lists, passing each add, change and
 * removal to an OrderReadyMessageHandler. For LoadSchedule, the instance fields index and list act
 * as a cursor: each SetParameter call appends a ParameterMessage read from the path index plus the
 * parameter name, so both fields must be reset before a block of calls and the list handed to its
 * message afterwards. OrbResourceManager.GetString looks up these name/value pairs by name, either
 * on a schedule or, for a key like "Column[1].OrderSeparatorColor", on that schedule's column 1.
 */
using Alridex.Messages.ORB;
using Alridex.ORB;
using Alridex.ORB.MediaScheduler; 
using Alridex.Utils;
using taldero.Module; 
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Alridex.ORB
{
    /// <summary>
    /// Subclass of OrbBase that answers the base's command callbacks with plain status strings such
    /// as "OK", "ERROR" or "ACK". The ready and served lists are static, so they persist across
    /// commands and are shared by every instance.
    /// </summary>
    class ORBController : OrbBase
    {
        /// <summary>
        /// Initiation Event
        /// </summary>
        public event EventHandler InitiAlridexEvent;
        /// <summary>
        /// Resource Manager to handle data received from the Schedule
        /// </summary>
        public  AlridexComponent.OrbResourceManager resourceManager;
        /// <summary>
        /// Logger
        /// </summary>
        private readonly talderoModule _log = new talderoModule(talderoModule.ModuleCode.AlridexORB);
        /// <summary>
        /// Ready orders list
        /// </summary>
        private static readonly List<ORBMessage> ListReadyOrders = new List<ORBMessage>();
        /// <summary>
        /// Served orders list
        /// </summary>
        private static readonly List<ORBMessage> ListServedOrders = new List<ORBMessage>();
        /// <summary>
        /// The property path prefix currently being read
        /// </summary>
        private string index;
        /// <summary>
        /// The list of parameters to fill the entire schedule and to be processed
        /// </summary>
        private List<ParameterMessage> list;
        /// <summary>
        /// The different schedules available for this application
        /// </summary>
        public List<OrbScheduleMessage> orbScheduleMessageList;
        /// <summary>
        /// A delimiter between the nodes of a property path
        /// </summary>
        private readonly string sep = ".";

        /// <summary>
        /// Passes the arguments, the settings and the code "KVSO" to the base constructor.
        /// </summary>
        public ORBController(string[] args, AlridexSettings _baseSettings) : base(args, _baseSettings, "KVSO") {

            // Sets the shared image archive path from the data directory. OnInitCommand later
            // overwrites it with the imagesSource property or its default.
            Util.zipImageFileName = this._DataDir + "./images/repository.1024x768.zip";
        }

        protected override void InititlizeOrb() {
            // Raises InitiAlridexEvent with null event args, and only when at least one handler is
            // attached, since invoking a null delegate would throw.
            if (InitiAlridexEvent != null) {
                InitiAlridexEvent(this, null);
            }
        }

        /// <summary>
        /// Convert a string into a Uri.
        /// </summary>
        /// <param name="param">Style name. "Right" for example</param>
        /// <returns>An entire Uri to that specific file</returns>
        public Uri GetStyleName(String param) {
            // The comparison ignores case, so "right" or "RIGHT" select the Right style. Every
            // other value, including an unknown name, falls back to Default.
            if (param.Equals("Right", StringComparison.InvariantCultureIgnoreCase)) {
                return Util.ConvertFromType<Uri>("Right");
            }
            return Util.ConvertFromType<Uri>("Default");
        }
        /// <summary>
        /// It loads all the properties pertaining to ORB and the entire schedule 
        /// </summary>
        /// <param name="doc"></param>
        /// <returns>varchar with the proper message OK | ERROR</returns>
        protected override string OnInitCommand( XDocument doc ) {
            // Any exception while reading settings or loading schedules is logged and reported as
            // INIT ERROR. Settings assigned before the failure stay in place.
            try {
                // Replaces the path set in the constructor.
                Util.zipImageFileName = GetPropertyValue<string>("imagesSource", "./images/repository.1024x768.zip");

                // Each value below comes from a property with a string default that
                // GetPropertyValue converts to the target type; for example, PixelsPerFrame
                // becomes 2 when the property is absent.
                ORBSettings settings = ORBSettings.Current;

                settings.StylesUri = GetStyleName(GetPropertyValue<string>("StyleName", "Default"));
                settings.PixelsPerFrame = GetPropertyValue<int>("PixelsPerFrame", "2");
                settings.PromoMessageDelayUpdateInSeconds = GetPropertyValue<int>("PromoMessageDelayUpdateInSeconds", "3");
                settings.Instances = GetPropertyValue<int>("Instances", "1");
                settings.InstanceIndex = GetPropertyValue<int>("InstanceIndex", "0");
                settings.GalveRelCounterAssembly = GetPropertyValue<string>("GalveRelCounterAssembly", "galverel");
                settings.MarqueeAnimation = GetPropertyValue<bool>("MarqueeAnimation", "true");
                settings.HeightChangeDurationInMilliseconds = GetPropertyValue<int>("HeightChangeDurationInMilliseconds", "500");
                settings.PromoAreaEnabled = GetPropertyValue<bool>("PromoAreaEnabled", "false");
                settings.DefaultSlideTimeInSeconds = GetPropertyValue<double>("DefaultSlideTimeInSeconds", "5.0");
                // Lower-cased and trimmed, so a value of " True " becomes "true".
                // AlternativeLanguage below is lower-cased but not trimmed.
                settings.DisplayAlternateLanguage = GetPropertyValue<string>("displayAlternateLanguage", "false").ToLower().Trim();
                settings.AlternativeLanguage = GetPropertyValue<string>("alternativeLanguage", "").ToLower();

                // The column configs are rebuilt from scratch on each init.
                settings.Columns = new ColumnConfigCollection();

                int i = 0;
                Boolean exists = true;
                // Column 0 is always created, using defaults 4, 116 and 192 when its properties
                // are absent. Each further column is added only while OrdersPerColumn{i} exists
                // for the next i. With OrdersPerColumn0 and OrdersPerColumn1 set, columns 0 and 1
                // are built and the check for OrdersPerColumn2 ends the loop. If OrdersPerColumn1
                // is missing, the loop stops there and no higher column is read.
                while (exists) {
                    ColumnConfig columnConfig = new ColumnConfig {
                        OrdersPerInstance = GetPropertyValue<int>("OrdersPerColumn" + i, "4"),
                        BackgroundItemHeight = GetPropertyValue<int>("BackgroundItemHeightColumn" + i, "116"),
                        ForegroundItemHeight = GetPropertyValue<int>("ForegroundItemHeightColumn" + i, "192"),
                        Index = i
                    };

                    settings.Columns.Add(columnConfig);
                    i++;
                    exists = IsProperty("OrdersPerColumn" + i);
                }
            
                // Builds orbScheduleMessageList. An exception there is caught below and turns the
                // reply into INIT ERROR.
                LoadSchedule();
                
                return "ORBController INIT OK";
            } catch (Exception e) {
                _log.Error ("Exception: " + e.ToString ());
                return "ORBController INIT ERROR";
            }
        }

        protected override string OnHomeCommand( CommandMessage msg ) {
            // The reply is the command name followed by DoOrderMessage's result, e.g.
            // "ORBController REFRESH OK".
            return "ORBController HOME " + DoOrderMessage(msg);
        }

        protected override string OnRefreshCommand( CommandMessage msg ) {
            return "ORBController REFRESH " + DoOrderMessage(msg);
        }

        protected override string OnKeepAliveCommand( CommandMessage msg ) {
            // Keep-alive and unknown commands change no state and return fixed replies.
            return "ACK";
        }

        protected override string OnUnknownCommand( CommandMessage msg ) {
            return "ORBController UNKNOWN OK";
        }
        /// <summary>
        /// Generate a list of ready and served orders depending on what the POS provides. This feature has two main roles. First if "DisplayOnOrb" is set to false
        /// the order will be removed from the ready and served list and from the screen. Otherwise it will process all the messages accordingly
        /// to the params "DisplayOrderNumber" && "OrderState". Second remove the order from ready/served list if the POS didn't provide it.
        /// </summary>
        /// <param name="msg">message containing the information</param>
        /// <returns>varchar OK||ERROR</returns>
        private string DoOrderMessage(CommandMessage msg) {
            // Reconciliation runs in three steps: ready messages first, then served messages, then
            // removal of stored orders absent from this command. An exception at any step is
            // logged and yields "ERROR", leaving both static lists as they were at that moment.
            string returnCode;
            try {
                // Blocks the calling thread for 250 ms before each reconciliation.
                System.Threading.Thread.Sleep(250);
                // A new handler is created per command, and every Handle call below goes through
                // this one instance.
                OrderReadyMessageHandler orderReadyMessageHandler = new OrderReadyMessageHandler();

                if (msg.OrderReadyMessages != null) {
                    foreach (ORBMessage readyMessage in msg.OrderReadyMessages) {

                        // Messages without a DisplayOrderNumber are skipped here. Their OrderKey
                        // still counts as received in the cleanup below, so a stored order with
                        // the same key is kept.
                        if (readyMessage.DisplayOrderNumber != null) {
                            // This is a deferred LINQ query: it re-reads ListReadyOrders each time
                            // Any or First is called, so it reflects removals made in between.
                            IEnumerable<ORBMessage> readyList = ListReadyOrders.Where(o => o.OrderKey.Equals(readyMessage.OrderKey));

                            // This is an exact, case-sensitive match on "false". Any other value,
                            // such as "False", goes on to the OrderState branch.
                            if (readyMessage.DisplayOnOrb == "false") {
                                IEnumerable<ORBMessage> servedList = ListServedOrders.Where(o => o.OrderKey.Equals(readyMessage.OrderKey));

                                // A hidden order is removed from the stored list and handled
                                // twice, first as stored and then with PickUpReady cleared.
                                if (readyList.Any()) {
                                    ORBMessage message = readyList.First();
                                    ListReadyOrders.Remove(message);
                                    _log.Debug("Ready order was set to be not displayed: Order Number: " + message.DisplayOrderNumber + " OrderKey: " + message.OrderKey);
                                    orderReadyMessageHandler.Handle(message);
                                    message.PickUpReady = false;
                                    orderReadyMessageHandler.Handle(message);
                                }

                                if (servedList.Any()) {
                                    ORBMessage message = servedList.First();
                                    ListServedOrders.Remove(message);
                                    _log.Debug("Served order was set to be not displayed: Order Number: " + message.DisplayOrderNumber + " OrderKey: " + message.OrderKey);
                                    orderReadyMessageHandler.Handle(message);
                                    message.PickUpReady = false;
                                    orderReadyMessageHandler.Handle(message);
                                }

                            } else if (readyMessage.OrderState != null) {
                                // A new key is stored. For a known key whose OrderState differs,
                                // the stored message is swapped for the incoming one, which moves
                                // it to the end of the list. If the state is unchanged, the older
                                // stored message is kept. When OrderState is null, the order is
                                // neither stored nor shown.
                                if (!readyList.Any()) {
                                    _log.Debug("Added new ready order: Order Number: " + readyMessage.DisplayOrderNumber + " OrderKey: " + readyMessage.OrderKey); 
                                    ListReadyOrders.Add(readyMessage); 
                                } else {
                                    ORBMessage readyMe = readyList.First();
                                    if (!readyMe.OrderState.Equals(readyMessage.OrderState)) {
                                        _log.Debug("Order ready Number: " + readyMe.DisplayOrderNumber + " OrderKey: " + readyMe.OrderKey + " changed state from " + readyMe.OrderState + " to " + readyMessage.OrderState); 
                                        ListReadyOrders.Remove(readyMe);
                                        ListReadyOrders.Add(readyMessage);
                                    }
                                }
                                _log.Debug("Showing ready order: Order Number: " + readyMessage.DisplayOrderNumber + " OrderKey: " + readyMessage.OrderKey);
                                // The incoming message is handled on every command, whether it was
                                // new, changed or unchanged.
                                orderReadyMessageHandler.Handle(readyMessage);
                            }
                        }
                    }
                }
                // process all messages
                if (msg.OrderServedMessages != null) {
                    // Runs after the ready pass. An order that arrives in both lists in one
                    // command is first stored as ready, then removed from the ready list by the
                    // cleaning step below, so it ends up as served only.
                    foreach (ORBMessage servedMessage in msg.OrderServedMessages) {

                        if (servedMessage.DisplayOrderNumber != null) {
                            IEnumerable<ORBMessage> readyList = ListReadyOrders.Where(o => o.OrderKey.Equals(servedMessage.OrderKey));
                            IEnumerable<ORBMessage> servedList = ListServedOrders.Where(o => o.OrderKey.Equals(servedMessage.OrderKey));


                            if (servedMessage.DisplayOnOrb == "false") {
                                if (readyList.Any()) {
                                    ORBMessage message = readyList.First();
                                    ListReadyOrders.Remove(message);
                                    _log.Debug("Ready order was set to be not displayed: Order Number: " + message.DisplayOrderNumber + " OrderKey: " + message.OrderKey);
                                    orderReadyMessageHandler.Handle(message);
                                    message.PickUpReady = false;
                                    orderReadyMessageHandler.Handle(message);
                                }

                                if (servedList.Any()) {
                                    ORBMessage message = servedList.First();
                                    ListServedOrders.Remove(message);
                                    _log.Debug("Served order was set to be not displayed: Order Number: " + message.DisplayOrderNumber + " OrderKey: " + message.OrderKey);
                                    orderReadyMessageHandler.Handle(message);
                                    message.PickUpReady = false;
                                    orderReadyMessageHandler.Handle(message);
                                }
                            } else if (servedMessage.OrderState != null) {
                                // An existing served entry is kept as it is, not replaced, even if
                                // the incoming state differs.
                                if (!servedList.Any()) {
                                    _log.Debug("Added new served order: Order Number: " + servedMessage.DisplayOrderNumber + " OrderKey: " + servedMessage.OrderKey);                                    
                                    ListServedOrders.Add(servedMessage);
                                }

                                if (readyList.Any()) {
                                    _log.Debug("Cleaning ready order: Order Number: " + servedMessage.DisplayOrderNumber + " OrderKey: " + servedMessage.OrderKey);                                    
                                    ListReadyOrders.Remove(readyList.First());
                                }

                                _log.Debug("Showing served order: Order Number: " + servedMessage.DisplayOrderNumber + " OrderKey:" + servedMessage.OrderKey);                                
                                // PickUpReady is set on the incoming message before handling. The
                                // ready pass, by contrast, leaves PickUpReady as received.
                                servedMessage.PickUpReady = true;
                                orderReadyMessageHandler.Handle(servedMessage);
                            }
                        }
                    }
                }

                // remove all of the orders that we did not receive , in order to clear the screen

                // check delivered orders
                if (ListServedOrders.Count > 0) {
                    // Iterates over a copy, because removing from the list while enumerating it
                    // directly would throw InvalidOperationException.
                    var items = ListServedOrders.ToList();

                    foreach (ORBMessage servedMessage in items) {
                        bool remove = false;

                        // A null or empty served list in the command clears every stored served
                        // order. Otherwise only orders whose key is absent are removed; for
                        // example, stored keys A and B with incoming served key B removes A.
                        if (msg.OrderServedMessages != null && msg.OrderServedMessages.Any()) {
                            if (!msg.OrderServedMessages.Where(o => o.OrderKey.Equals(servedMessage.OrderKey)).Any()) {
                                remove = true;
                            }
                        } else {
                            remove = true;
                        }

                        // the order was not received in the delivered messages.. so remove it from the UI
                        if (remove) {
                            ListServedOrders.Remove(servedMessage);
                            _log.Debug("Delivered order: " + servedMessage.DisplayOrderNumber + " OrderKey: " + servedMessage.OrderKey);
                            // The removed message is handled once with PickUpReady set to false.
                            servedMessage.PickUpReady = false;
                            orderReadyMessageHandler.Handle(servedMessage);
                        }
                    }
                }

                // check ready orders
                if (ListReadyOrders.Count > 0) {
                    // Applies the same snapshot-and-remove rule to ready orders, checked against
                    // the incoming ready messages. Orders just moved to served are already gone
                    // from this list.
                    var items = ListReadyOrders.ToList();

                    foreach (ORBMessage readyMessage in items) {
                        bool remove = false;
                        if (msg.OrderReadyMessages != null && msg.OrderReadyMessages.Any()) {
                            if (!msg.OrderReadyMessages.Where(o => o.OrderKey.Equals(readyMessage.OrderKey)).Any()) {
                                remove = true;
                            }
                        } else {
                            remove = true;
                        }

                        // the order was not received in the ready messages.. so remove it from the UI
                        if (remove) {
                            ListReadyOrders.Remove(readyMessage);
                            _log.Debug("(Clean UP) Remove order: Number: " + readyMessage.DisplayOrderNumber + " OrderKey: " + readyMessage.OrderKey);
                            readyMessage.PickUpReady = false;
                            orderReadyMessageHandler.Handle(readyMessage);
                        }
                    }
                }
                // Reached only when all the passes finish without an exception.
                returnCode = "OK";
            } catch (Exception e) {
                _log.Error("Exception:" + e.ToString());
                returnCode = "ERROR";
            }

            return returnCode;
        }
        /// <summary>
        /// Load all the parameters to fill the entire schedule
        /// </summary>
        private void LoadSchedule() {
            // Builds one OrbScheduleMessage per "Schedule.{n}" node. Schedule 0 is always built,
            // and the list is replaced on each call.
            Boolean exists = true;
            int iteration = 0;
            string parentPath = "Schedule" + sep + "0";
            orbScheduleMessageList = new List<OrbScheduleMessage>();
            do{ 
                OrbScheduleMessage orbScheduleMessage = new OrbScheduleMessage();
                // recovery the parent parameters
                this.index = parentPath;
                this.list = new List<ParameterMessage>();
                // Each call reads a path such as "Schedule.0.DefaultTitle". Colour entries are
                // passed to Util.GetValidColorString together with their default.
                this.SetParameter("DefaultTitle", "Watch here for your number...");
                this.SetParameter("Value", "");
                this.SetParameter("isActive", "true");
                this.SetParameter("BackgroundColor", "Black", Util.GetValidColorString);
                this.SetParameter("ORBFont", "Arial");
                this.SetParameter("ArrowColor", "White", Util.GetValidColorString);
                this.SetParameter("DefaultTitleBackgroundColor", "Transparent", Util.GetValidColorString);
                this.SetParameter("DefaultTitleTextColor", "White", Util.GetValidColorString);
                this.SetParameter("MainImageArea", "");
                this.SetParameter("PromoMessages", "Only 1% of apple varieties make the cut!");
                this.SetParameter("PromoImages", "");
                this.SetParameter("PromoBackgroundColor", "Black", Util.GetValidColorString);
                this.SetParameter("PromoMessageTextColor", "White", Util.GetValidColorString);
                this.SetParameter("PromoImageArea", "");
                this.SetParameter("Logo", "");
                this.SetParameter("InstoreMessage", "Drive-thru now open 24 hours!");
                this.SetParameter("InstoreMessageTextColor", "White", Util.GetValidColorString);
                this.SetParameter("InstoreMessageBackgroundColor", "Black", Util.GetValidColorString);
                this.SetParameter("OrderListBackgroundColor", "Black", Util.GetValidColorString);
                // Assigned before list is replaced for the columns, so the schedule keeps its own
                // parameter list.
                orbScheduleMessage.Parameters = list;                
                // chronicle each one of the columns in the parent node
                Boolean columnExists = true;
                int columnIndex = 0;
                // Column 0 of each schedule is always built, just as schedule 0 is.
                string columnPath = parentPath + sep + "Column" + sep + "0";
                orbScheduleMessage.Columns = new List<ColumnMessage>();
                do {
                    // Built from columnPath directly, before index moves to the column. The
                    // default names embed the schedule and column numbers; for example, schedule
                    // 1, column 0 gets "RES_ORB_SCHED_1_COLUMN_0" and
                    // "RES_ORB_SCHED_1_COLUMN_ALT0".
                    ColumnMessage columnMessage = new ColumnMessage { 
                        Name = this.GetPropertyValue<string>(columnPath + sep + "name", "RES_ORB_SCHED_" + iteration + "_COLUMN_" + columnIndex), 
                        AlternateName = this.GetPropertyValue<string>(columnPath + sep + "alternateName", "RES_ORB_SCHED_" + iteration + "_COLUMN_ALT" + columnIndex), 
                        OrderStatus = this.GetPropertyValue<string>(columnPath + sep + "orderStatus", "SERVED"), 
                        Index = columnIndex,
                        DoubleColumn = this.GetPropertyValue<bool>(columnPath + sep + "doubleColumn", "false") 
                    };
                    // From here SetParameter reads under the column path, e.g.
                    // "Schedule.0.Column.1.OrderListItemTextColor".
                    this.index = columnPath;
                    this.list = new List<ParameterMessage>();
                    // chronicle each one of properties in the column node

                    SetParameter("InstructionAreaBackgroundColor", "Gray", Util.GetValidColorString);
                    SetParameter("InstructionAreaTextColor", "White", Util.GetValidColorString);
                    SetParameter("OrderListItemTextColor", "Green", Util.GetValidColorString);
                    // Range-checked entries pass their minimum and maximum as strings, here "0.0"
                    // and "1.0", to Util.CompareLimitsDouble along with the value read and its
                    // default.
                    SetParameter("OrderListItemBackgroundOpacity", "0.7", "0.0", "1.0", Util.CompareLimitsDouble);
                    SetParameter("OrderListItemBackgroundColor", "Transparent", Util.GetValidColorString);
                    SetParameter("OrderListItemBorderColor", "Red", Util.GetValidColorString);
                    SetParameter("OrderListItemPathDashArray", "1 0", Util.GetValidDashArray);
                    SetParameter("OrderListItemPathThickness", "2", Util.GetValidInt);
                    SetParameter("OrderListItemPathOpacity", "1.0", "0.0", "1.0", Util.CompareLimitsDouble);
                    SetParameter("OrderListItemPathWidth", "1024", Util.GetValidInt);
                    SetParameter("OrderListItemPathVerticalAlignment", "Bottom");
                    SetParameter("OrderListTopBorderColor", "Gray", Util.GetValidColorString);
                    SetParameter("OrderListTopPathDashArray", "1 0", Util.GetValidDashArray);
                    SetParameter("OrderListTopPathThickness", "2", Util.GetValidInt);
                    SetParameter("OrderListTopPathOpacity", "0.7", "0.0", "1.0", Util.CompareLimitsDouble);
                    SetParameter("OrderListTopPathWidth", "340", "0", "768", Util.CompareLimitsInt);
                    SetParameter("OrderListBottomBorderColor", "Gray", Util.GetValidColorString);
                    SetParameter("OrderListBottomPathDashArray", "1 0", Util.GetValidDashArray);
                    SetParameter("OrderListBottomPathThickness", "2", Util.GetValidInt);
                    SetParameter("OrderListBottomPathOpacity", "1.0", "0.0", "1.0", Util.CompareLimitsDouble);
                    SetParameter("OrderListBottomPathWidth", "340", Util.GetValidInt);
                    SetParameter("OrderSeparatorColor", "Gray", Util.GetValidColorString);
                    SetParameter("OrderSeparatorPathDashArray", "1 0", Util.GetValidDashArray);
                    SetParameter("OrderSeparatorPathThickness", "2", Util.GetValidInt);
                    SetParameter("OrderSeparatorPathOpacity", "0.7", "0.0", "1.0", Util.CompareLimitsDouble);
                    SetParameter("OrderSeparatorPathWidth", "340", "0", "340", Util.CompareLimitsInt); 
                    columnMessage.Parameters = list;
                    orbScheduleMessage.Columns.Add(columnMessage);
                    columnIndex++;
                    // This builds the same shape as columnPath above. For schedule 0, column 1 it
                    // gives "Schedule.0.Column.1".
                    columnPath = string.Format("{0}{1}Column{2}{3}", new object[]{ parentPath, sep, sep, columnIndex});
                    // Another column is read only if its orderStatus property exists. Other
                    // properties of that column alone do not extend the loop.
                    columnExists = IsProperty(columnPath + sep + "orderStatus");
                } while (columnExists);
                // isActive is added to every schedule's list by the call above. A schedule is
                // dropped only when its value equals "false" in any case: "FALSE" drops it, while
                // "no" or "0" keeps it.
                ParameterMessage isActiveParameter = orbScheduleMessage.Parameters.Find(p => p.ParameterName.Equals("isActive"));
                if ( isActiveParameter == null || !isActiveParameter.ParameterValue.Equals("false", StringComparison.OrdinalIgnoreCase)) { // Only add the schedule if it is active
                    orbScheduleMessageList.Add(orbScheduleMessage);
                }
                // The counter advances even for dropped schedules, so numbering and default column
                // names follow the property paths rather than positions in orbScheduleMessageList.
                iteration++;
                parentPath = string.Format("Schedule{0}{1}", sep, iteration);
                // A further schedule is read only if its ORBFont property exists. With
                // Schedule.1.ORBFont set, schedule 1 is loaded and Schedule.2.ORBFont is checked
                // next.
                exists = IsProperty(parentPath + sep + "ORBFont");
            }while (exists);
            
        }
        /// <summary>
        /// Filter dependent of setup criteria
        /// </summary>
        /// <param name="parameter">Parameter name</param>
        /// <param name="defaultValue">Default value in case the property doesn't exist</param>
        /// <param name="funcToApply">Function that will be used</param>
        private void SetParameter(String parameter, String defaultValue, Func<String, String, String> funcToApply) {
            // Reads "{index}.{parameter}" with the given default, then passes both the value read
            // and the default to funcToApply. The stored value is whatever funcToApply returns.
            // The call appends to list, so index and list must be set first.
            string parameterPath = this.GetPropertyValue<string>(index + sep + parameter, defaultValue);

            list.Add(new ParameterMessage(parameter, funcToApply(parameterPath, defaultValue)));
        }
        /// <summary>
        /// Filter dependent of setup criteria
        /// </summary>
        /// <param name="parameter">Parameter name</param>
        /// <param name="defaultValue">Default value in case the property doesn't exist</param>
        /// <param name="limitMin">minimum limit</param>
        /// <param name="limitMax">maximum limit</param>
        /// <param name="funcToApply">Function that will be used</param>
        private void SetParameter(String parameter, String defaultValue, String limitMin, String limitMax, Func<String, String, String, String, String> funcToApply) {
            // Works like the two-argument filter, but also passes the minimum and maximum limits
            // to funcToApply.
            string parameterPath = this.GetPropertyValue<string>(index + sep + parameter, defaultValue);

            list.Add(new ParameterMessage(parameter, funcToApply(parameterPath, defaultValue, limitMin, limitMax)));
        }
        /// <summary>
        /// No filtered property
        /// </summary>
        /// <param name="parameter">Parameter name</param>
        /// <param name="defaultValue">Default value in case the property doesn't exist</param>
        private void SetParameter(String parameter, String defaultValue) {
            // Stores the value read without any filter.
            string parameterPath = this.GetPropertyValue<string>(index + sep + parameter, defaultValue);

            list.Add(new ParameterMessage(parameter, parameterPath));
        }
    }
}
