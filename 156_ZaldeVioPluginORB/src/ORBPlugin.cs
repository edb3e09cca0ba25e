using System.ComponentModel.Composition;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Contracts.ORB;
using ZaldeVio.Contracts.ORB.Configurations;
using ZaldeVio.Contracts.ORB.Model;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Plugin.ORB.Communicators;
using ZaldeVio.Plugin.ORB.Communicators.ToFrontEndCommands;
using ZaldeVio.Plugin.ORB.Schedule;
using ZaldeVio.Plugin.ORB.Services;
using ZaldeVio.Plugin.ORB.Services.Formatter;
using ZaldeVio.Plugin.ORB.Services.MessageHub;
using ZaldeVio.Plugin.ORB.Services.Order;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Tracing;

namespace ZaldeVio.Plugin.ORB
{
    [Export(typeof(IORB))]
    public class ORBPlugin : ORBBase
    {
        #region Imports

        /// <summary>
        /// The component-specific configuration.
        /// </summary>
        [Import]
        internal OrbConfiguration OrbConfiguration;

        /// <summary>
        /// The mini orb configuration.
        /// </summary>
        [Import]
        internal MiniOrbConfiguration MiniOrbConfiguration;

        /// <summary>
        /// The way of work configuration.
        /// </summary>
        [Import]
        internal WayOfWorkConfig WayOfWorkConfig;
        /// <summary>
        /// The web host service.
        /// </summary>
        [Import]
        internal IWebHostService WebHostService;

        /// <summary>
        /// The formatter.
        /// </summary>
        [Import]
        internal IOrderFormatter OrderFormatter;

        /// <summary>
        /// The logger instance.
        /// </summary>
        [Import]
        internal ILogger Logger;

        [Import(typeof(MessageHubToFrontEnd))]
        internal IMessageHubHandler MessageHub;

        /// <summary>
        /// The message hub.
        /// </summary>
        [Import]
        public IMessageHub MessageHubInstance;

        /// <summary>
        /// The order service.
        /// </summary>
        [Import]
        internal IOrderService OrderService;

        /// <summary>
        /// The orb schedule.
        /// </summary>
        [Import]
        internal IOrbSchedule OrbSchedule;


        /// <summary>
        /// The ORB communicator.
        /// </summary>
        [Import]
        internal ICommunicator Communicator;

        /// <summary>
        /// The trace.
        /// </summary>
        [Import]
        internal ITrace Trace;

        /// <summary>
        /// The service to work with the configured schedules: Load the schedule for ORB, create a timer to check whether the configuration should be changed, etc ...
        /// </summary>
        [Import]
        internal IScheduleService ScheduleService;
        #endregion

        /// <summary>
        /// Starts true so the first caller of GetAndDisableRefreshOrders is told to refresh; every
        /// later call gets false.
        /// </summary>
        private bool _refreshOrders = true;

        /// <summary>
        /// Takes the display language from the main language setting, starts the order filters and
        /// asks the UI to reload its orders.
        /// </summary>
        public override void OnLoad()
        {
            CurrentLocale = OrbConfiguration.Language.MainLanguage.Value;
            OrderService.StartFilters();

            SendRefreshOrders();
        }

        public override void OnStart()
        {
            // Compact mode runs only the periodic auto-bump timer; otherwise the time-of-day
            // schedule service drives the display setup instead.
            if (WayOfWorkConfig.IsMiniOrb())
            {
                // The setting is in seconds and the timer wants milliseconds, e.g. 30 seconds
                // gives 30000.
                var autoBumpOrderCheckInMilliseconds = MiniOrbConfiguration.AutoBumpOrderCheckInSeconds.Value * 1000;
                OrbSchedule.Create(autoBumpOrderCheckInMilliseconds, AutoBump).Start();
            }
            else
            {
                ScheduleService.Start();
            }

            WebHostService.Open();
            Logger.WriteDebug("Plugin started");

            // Sent again after the web host opens, so a UI that connects by then also reloads its
            // orders.
            SendRefreshOrders();
        }

        /// <summary>
        /// Runs on a timer thread; delivers orders older than the configured minutes whose status
        /// description matches the configured status.
        /// </summary>
        private void AutoBump()
        {
            Trace.Write($"Mini ORB AutoBump sent at {Clock.Now.ToLongTimeString()}");
            
            OrderService.BumpOrders(MiniOrbConfiguration.AutoBumpOrdersInMinutes.Value, MiniOrbConfiguration.OrderStatus.Value);
        }

        public override void SendOrder(Order order)
        {
            // DisplayId must be set before the command is built so the UI receives the formatted
            // number.
            AdjustOrderModel(order);

            var command = new CommandSendOrder(MessageHub, order);
            Communicator.ExecuteCommand(command);

            Trace.Write($"Sending Order To UI - Sender: {order.Sender} Key: {order.Key}, Major: {order.Major}");
        }

        /// <summary>
        /// Corrects the order model according to some configurations.
        /// </summary>
        /// <param name="order">The order.</param>
        private void AdjustOrderModel(Order order)
        {
            order.DisplayId = OrderFormatter.GetOrderId(order);
        }

        /// <summary>
        /// Read-and-reset: returns the pending refresh flag once, then clears it. The read and the
        /// write are not done under a lock.
        /// </summary>
        public override bool GetAndDisableRefreshOrders()
        {
            var refreshOrders = _refreshOrders;
            _refreshOrders = false;
            return refreshOrders;
        }

        private void SendRefreshOrders()
        {
            Trace.Write("Refresh Orders To UI");
            var command = new CommandRefreshOrders(MessageHub);
            Communicator.ExecuteCommand(command);
        }

        public override void ClearOrders()
        {
            Trace.Write("Clean Up Orders To UI");
            var command = new CommandCleanUp(MessageHub);
            Communicator.ExecuteCommand(command);
        }
    }
}
