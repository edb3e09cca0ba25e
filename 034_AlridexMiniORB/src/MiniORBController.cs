/*
 * Keeps the list of ready orders that the MiniORB window shows, driven by ORB messages that arrive
 * with HOME and REFRESH commands. DoOrderMessage prunes old bump records, passes each usable
 * message through Handle to ProcessOrderReadyMessage, starts the shared one-second timer, and then
 * schedules removal for every shown order whose key was not in the batch. State 6 messages add
 * pick-up-ready orders or serve-bump orders that are still shown. Other listed states remove the
 * order at once. Nothing is processed until the View setter has run, because that sets
 * HasInitialized and binds _orders to the view. Bumped keys are remembered for at least an hour in
 * _bumpedOrders.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Alridex.Messages.ORB;
using taldero.Module;
using Alridex.Utils;
using System.Windows;
using System.Windows.Threading;

namespace Alridex.MiniORB
{
    /// <summary>
    /// Records an order key that was sent a "serve" soft bump and the local time it was sent, so
    /// the record can be cleared after an hour.
    /// </summary>
    public class BumpedOrders
    {
        public string _bumpedOrderKey { get; set; }
        public DateTime _bumpedTime { get; set; }
    }

    public class MiniORBController : OrbBase
    {
        /// <summary>
        /// InititlizeOrb invokes this event directly with null arguments, so a handler must be
        /// attached before that runs.
        /// </summary>
        public event EventHandler InitiAlridexEvent;
        /// <summary>
        /// Set only by the View setter. Handle checks it, so messages that arrive before a view is
        /// attached are dropped.
        /// </summary>
        private bool _hasInitialized;
        public bool HasInitialized
        {
            get { return _hasInitialized; }
        }
        private readonly talderoModule _log = new talderoModule(talderoModule.ModuleCode.Dispatcher);
        /// <summary>
        /// Bound as the view's ItemsSource. RemoveOrder keeps each view model's Index equal to its
        /// position in this collection.
        /// </summary>
        private readonly ObservableCollection<OrderReadyViewModel> _orders = new ObservableCollection<OrderReadyViewModel>();
        /// <summary>
        /// One timer is passed to every OrderReadyViewModel. StartTimer starts it the first time an
        /// order message is processed.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        private MiniORB _view;
        
        /// <summary>
        /// Keys sent a serve bump from ProcessOrderReadyMessage. A later state 6 message with the
        /// same key clears its entry, and CheckTimeOutBumpedOrderKey drops entries that are an hour
        /// old.
        /// </summary>
        private List<BumpedOrders> _bumpedOrders = new List<BumpedOrders>();

        /// <summary>
        /// Makes StartTimer start the timer only once.
        /// </summary>
        bool _timerEnabled;

        private readonly AlridexSettings _baseSettings;
        public MiniORBController(string[] args, AlridexSettings _baseSettings)
            : base(args, _baseSettings, "KVSMO")
        {
            // The timer is not started here. It waits for the first HOME or REFRESH order message.
            this._baseSettings = _baseSettings;
            _timerEnabled = false;
        }

        public MiniORB View
        {
            get { return _view; }
            // The styles dictionary is merged before the flag is set and the list is bound, so
            // order views created afterwards can find their resources in _view.Resources.
            set
            {
                _view = value;
                _view.Resources.MergedDictionaries.Add(
                    new ResourceDictionary()
                        {
                             Source = MiniORBSettings.Current.StylesUri
                        });
                _log.Info(string.Format("MiniORB module initialized. Displaying {0} orders at a time.", MiniORBSettings.Current.ORBTotalVisible));

                _hasInitialized = true;

                _view.Orders.ItemsSource = _orders;
            }
        }

        /// <summary>
        /// Safe to call on every message: only the first call starts the timer.
        /// </summary>
        public void StartTimer()
        {
            if (!_timerEnabled)
            {
                _timerEnabled = true;
                _timer.Start();
            }
        }
        
        /// <summary>
        /// Process each order to the Mini Orb. The message used is the ORB message.
        /// </summary>
        /// <param name="orderReceived"></param>
        public void ProcessOrderReadyMessage(ORBMessage orderReceived)
        {
            try
            {
                // The state codes are strings. "6" adds or bumps orders, the listed codes remove
                // them, and any other state is ignored.
                switch (orderReceived.OrderState)
                {
                    case "6" :
                    // 6-Ready
                    // No other state should be displayed on Mini orb.
                    
                    _log.Debug(String.Format("OrderReady message received: Order Number {0}, OrderKey {1} Assembly Monitor Identifier {2}, Order Time {3}, PickUpReady {4}.",
                        orderReceived.DisplayOrderNumber,
                        orderReceived.OrderKey,
                        orderReceived.AssemblyMonitorIdentifier,
                        orderReceived.SendTime,
                        orderReceived.PickUpReady));

                    // A key that comes back in state 6 loses its old bump record, so a later bump
                    // for it starts a new hour-long record.
                    if (_bumpedOrders.Where(o => o._bumpedOrderKey == orderReceived.OrderKey).Any())
                    {
                        RemoveBumpedOrder(orderReceived.OrderKey);
                        _log.Debug("Have the same order Key "+orderReceived.OrderKey);
                    }

                    // if if display on orb is false the subsequent code is over-looked
                    // Remove order from the list .
                    if (orderReceived.DisplayOnOrb == "false")
                    {

                        // First throws if no order with this key is shown and not already being
                        // removed. The exception is caught below and logged. The handler is
                        // attached before StartOrderRemoval is set, so the removal callback can
                        // reach RemoveOrder.
                        _orders.First(o => o.OrderKey == orderReceived.OrderKey && !o.StartOrderRemoval).
                            RemoveOrderHandled += MiniORBControllerRemoveOrderHandled;
                        _orders.First(o => o.OrderKey == orderReceived.OrderKey && !o.StartOrderRemoval).StartOrderRemoval = true;
                    }
                    else
                    {
                        // there is just false since the nor is drawn on the screen and a bump is initated.
                        if (!orderReceived.PickUpReady
                            && _orders.Where(o => o.OrderKey == orderReceived.OrderKey && !o.StartOrderRemoval).Any())
                        {
                            // The order is not ready but is still on screen, so it is served with
                            // "serve|<key>". Removal starts and the bump is recorded only if
                            // sending succeeds.
                            if(SendSoftBumpbarCommand("serve|" + orderReceived.OrderKey))
                            {
                                _orders.First(o => o.OrderKey == orderReceived.OrderKey && !o.StartOrderRemoval).
                                    RemoveOrderHandled += MiniORBControllerRemoveOrderHandled;
                                _orders.First(o => o.OrderKey == orderReceived.OrderKey && !o.StartOrderRemoval).StartOrderRemoval = true;
                                _bumpedOrders.Add(new BumpedOrders { _bumpedOrderKey = orderReceived.OrderKey, _bumpedTime = DateTime.Now });
                            }
                            else
                            {
                                _log.Debug("Bump sending failed!");
                            }
                        }

                        // Ready orders are added only when their key is not already shown, even if
                        // that order is being removed.
                        if (orderReceived.PickUpReady)
                        {
                            if (!_orders.Where(o => o.OrderKey == orderReceived.OrderKey).Any())
                            {

                                if (Util.IsTableServiceOrder(_baseSettings, orderReceived))
                                {
                                    string value;
                                    Util.OrderState.TryGetValue(orderReceived.OrderState, out value);
                                    // Table-service orders whose state name is not configured for
                                    // display are bumped and never shown. The break leaves the
                                    // switch and skips the Focus call.
                                    if (!_baseSettings.TableServiceOrdersToDisplayOnOrb.Contains(value))
                                    {
                                        SendSoftBumpbarCommand("serve|" + orderReceived.OrderKey);
                                        _log.Debug("order " + orderReceived.OrderKey + " was bumped. This was caused by the tableServiceOrdersToDisplayOnORB configuration");
                                        break;
                                    }

                                }
                                // Passing the current count as the index puts the new order at the
                                // end, e.g. the fourth order gets index 3. Its height is the
                                // viewbox's actual height minus 100.
                                _orders.Add(new OrderReadyViewModel(
                                    orderReceived,
                                    _timer,
                                    _orders.Count,
                                    _view.Resources,
                                    _view.miniORBViewBox.ActualHeight - 100));
                            }
                        }

                    }
                    // Returns keyboard focus to the window after each state 6 message.
                    _view.Focus();
                    break;
                    case "8":
                    // 8-Batched
                    case "9":
                    // 9-ExpoPickUp
                    case "11":
                    // 11-Served
                    case "12":
                    // 12-Pick-up
                    case "22":
                    // 22-Batching Complete
                    RemoveOrder(orderReceived.OrderKey);
                    break;
                }
            }
            catch (Exception e)
            {
                // Errors are only logged. DoOrderMessage still goes on to the next message and the
                // cleanup.
                _log.Error("Exception: " + e.ToString());
            }
        }


        /// <summary>
        /// Raised by a view model after its removal has started. The order is then dropped by key.
        /// </summary>
        private void MiniORBControllerRemoveOrderHandled(object sender, EventArgs e)
        {
            if (sender is OrderReadyViewModel)
            {
                RemoveOrder((sender as OrderReadyViewModel).OrderKey);
            }
        }

        /// <summary>
        /// Removes the first order with this key, whether or not it is being removed, and does
        /// nothing if the key is not found. The remaining orders are re-indexed: removing B from
        /// A,B,C changes C's Index from 2 to 1.
        /// </summary>
        private void RemoveOrder(string removedOrder)
        {
            try
            {
                OrderReadyViewModel vmToRemove = _orders.FirstOrDefault(o => o.OrderKey == removedOrder);

                if (vmToRemove != null)
                {
                    // UnhookTimer returns the view model, which is then removed from the
                    // collection.
                    _orders.Remove(vmToRemove.UnhookTimer());
                    for (var i = 0; i < _orders.Count; i++)
                    {
                        _orders[i].Index = i;
                    }
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception: " + e.ToString());
            }
        }

        /// <summary>
        /// Scratch value that CheckTimeOutBumpedOrderKey overwrites for each record.
        /// </summary>
        TimeSpan _orderRemovalElapsed;

        /// <summary>
        /// Returns "OK", or "ERROR" if processing or cleanup throws. Messages missing a display
        /// number or a state are skipped. The cleanup in finally runs even after a processing
        /// error.
        /// </summary>
        private string DoOrderMessage(CommandMessage msg)
        {
            var result = "";

            try
            {
                CheckTimeOutBumpedOrderKey();

                if (msg.OrderServedMessages != null)
                {
                    foreach (var st in msg.OrderServedMessages)
                    {
                        string displayOrderNumber = st.DisplayOrderNumber;
                        string orderState = st.OrderState;
                        if (displayOrderNumber != null && orderState != null)
                        {
                            Handle(st);
                        }
                    }
                }
                StartTimer();
                result = "OK";
            }
            catch (Exception e)
            {
                _log.Error("Exception: " + e.ToString());
                result = "ERROR";
            }
            finally
            {
                try
                {
                    /**
                     *  Clean Up
                     *  remove every order whose order Key is not in the received messages
                     */
                    var miniORBOrderViewModels = _orders.ToList();
                    // Any shown order whose key is absent from this batch starts removal. A null
                    // or empty batch clears the whole screen. For example, with A and B shown and
                    // a batch holding only A, B is removed.
                    foreach (var miniORBOrder in miniORBOrderViewModels)
                    {
                        //not checking the order state is necessary here because we don't know if the item was deleted on the screen or not
                        if (msg.OrderServedMessages != null && msg.OrderServedMessages.Any() && msg.OrderServedMessages.Where(o => o.OrderKey.Equals(miniORBOrder.OrderKey)).Any())
                        {
                            //do nothing, we will keep the item
                        }
                        else
                        {
                            _log.Debug("(Clean UP) Remove order: Order number: " + miniORBOrder.OrderNumber + " OrderKey: " + miniORBOrder.OrderKey );
                            // Attached before the flag is set so the removal callback reaches
                            // RemoveOrder.
                            miniORBOrder.RemoveOrderHandled += MiniORBControllerRemoveOrderHandled;
                            miniORBOrder.StartOrderRemoval = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    _log.Error("Exception: " + e.ToString());
                    result = "ERROR";
                }
            }
            return result;
        }


        #region KIVYserver commands

        /// <summary>
        /// Fills the shared MiniORBSettings.Current from command properties, with string defaults
        /// such as 4 visible orders, a 120-second warning and a 3-second removal delay. The styles
        /// URI takes effect only when the View setter reads it afterwards.
        /// </summary>
        protected override string OnInitCommand(XDocument doc)
        {
            var settings = MiniORBSettings.Current;
            // The setter stores the value under StyleName. The getter turns that name into a pack
            // URI for the styles assembly.
            settings.StylesUri = GetPropertyValue<Uri>("StyleName", "Default");

            settings.ORBTotalVisible = GetPropertyValue<int>("OrbTotalVisible", "4");

            settings.OrderReadyWarningInSeconds = GetPropertyValue<int>("OrderReadyWarningInSeconds", "120");
            settings.OrderReadyRemovalDelayInSeconds = GetPropertyValue<int>("OrderReadyRemovalDelayInSeconds", "3");

            settings.CheckDigitLength = GetPropertyValue<int>("CheckDigitLength", "0");

            settings.DisplayTimeFeature = GetPropertyValue<bool>("DisplayTimeFeature", "false");

            settings.ShowMouseCursor = GetPropertyValue<bool>("ShowMouseCursor", "false");

            return "MiniORBController INIT OK";
        }

        // this is a command message
        protected override string OnHomeCommand(CommandMessage msg)
        {
            // HOME and REFRESH share DoOrderMessage. The reply adds its OK or ERROR result after
            // the command name.
            return "MiniORBController HOME " + DoOrderMessage(msg);
        }

        protected override string OnRefreshCommand(CommandMessage msg)
        {
            return "MiniORBController REFRESH " + DoOrderMessage(msg);
        }

        protected override string OnKeepAliveCommand(CommandMessage msg)
        {
            // Replies without touching the orders or the timer.
            return "ACK";
        }

        protected override string OnUnknownCommand(CommandMessage msg)
        {
            return "MiniORBController UNKNOWN OK";
        }


        public void Handle(ORBMessage message)
        {
            try
            {
                // Messages are silently ignored until the View setter has run.
                if (HasInitialized) ProcessOrderReadyMessage(message);
            }
            catch (Exception e)
            {
                _log.Error("Could not handle ORBMessage. " + e.Message);
            }

        }

     
        
        /// <summary>
        /// Removes only the first record with the key. A missing key does nothing.
        /// </summary>
        private void RemoveBumpedOrder(string removedOrderKey)
        {
            try
            {
                BumpedOrders removeBumpedOrder = _bumpedOrders.FirstOrDefault(o => o._bumpedOrderKey == removedOrderKey);

                if (removeBumpedOrder != null)
                {
                    _bumpedOrders.Remove(removeBumpedOrder);
                }
            }
            catch (Exception e)
            {
                _log.Error("Exception: " + e.ToString());
            }
        }

        private void CheckTimeOutBumpedOrderKey()
        {
            List<string> tobeRemoved = new List<string>();

            // Keys are gathered first because removing from _bumpedOrders inside this foreach
            // would break the enumeration. For example, a bump at 10:00 checked at 11:00 gives
            // TotalHours 1 and is removed.
            foreach (BumpedOrders bumpedorder in _bumpedOrders)
            {
                _orderRemovalElapsed = DateTime.Now.Subtract(bumpedorder._bumpedTime);
                if (_orderRemovalElapsed.TotalHours >= 1)
                {
                    tobeRemoved.Add(bumpedorder._bumpedOrderKey.ToString());
                }
            }
            foreach (string orderKey in tobeRemoved)
            {
                RemoveBumpedOrder(orderKey);
                _log.Debug(string.Format("Removed orderKey {0} from the BumpedorderKey list by timeout (at least 1 hour)",orderKey));

            }
        }

        protected override void InititlizeOrb()
        {
            // Raised with null event arguments.
            InitiAlridexEvent(this, null);
        }



        #endregion KIVYserver commands
    }
}
