/*
 * Brings sales into the orders database by two routes. The first is an NP6 "RegisterSale" command
 * whose Payload text is handed to the view adapter. The second, on nodes with a WAY service set to
 * start on load, turns STLD events from the message hub into Sale objects. On those nodes startup
 * adds the view-adapter and orders-database plugins, writes the view-adapter configuration, and
 * polls the orders database every 10 seconds until it answers, then subscribes. On other nodes the
 * STLD topic is unsubscribed.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.Messages;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Contracts.PosContracts.Np6ViewAdapter;
using ZaldeVio.Contracts.PosContracts.OrdersDb;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.Stld;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.Np6Integrator
{
    [Export(typeof(INp6IntegratorExtension))]
    public class RegisterSaleNp6IntegratorExtension : Np6IntegratorExtensionBase
    {
        #region Fields

        /// <summary>
        /// Set once in OnStarting from the WAY service attributes; it decides whether this node
        /// subscribes to or unsubscribes from STLD events.
        /// </summary>
        private bool _isWayRunning;
        private const string RegisterSaleKey = "RegisterSale";
        private const string Success = "success";
        private const string PaidStatus = "Paid";

        #endregion

        #region Imports

        [Import]
        internal ILogger Log { get; set; }

        [Import]
        public INp6ViewAdapter Np6ViewAdapter { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IOrdersDb OrdersDb { get; set; }

        [Import]
        public IMicrokernel Microkernel { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Command handler that takes the text of the first Payload descendant. Missing or blank
        /// text returns NoRequiredParameters with an empty response.
        /// </summary>
        private int RegisterSale(XElement element, out string response)
        {
            var messageNode = element.Descendants("Payload").FirstOrDefault();
            string xml = messageNode != null ? messageNode.Value : string.Empty;

            response = string.Empty;

            if (string.IsNullOrWhiteSpace(xml))
            {
                return (int)ResultCode.NoRequiredParameters;
            }

            try
            {
                Np6ViewAdapter.StoreXml(xml);
                response = Success;
            }
            catch (Exception ex)
            {
                Log.WriteDebug("Error on RegisterSale. Unable to store sale on database.", ex);
                response = "Error on RegisterSale. Unable to store sale on database: {0}".Fmt(ex.Message);
                // Any storage failure is reported as UnableToConnectToNp6, and the exception
                // message goes into the response.
                return (int)ResultCode.UnableToConnectToNp6;
            }

            return (int)ResultCode.Ok;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Handler for the durable STLD subscription. Exceptions are logged and swallowed here.
        /// </summary>
        private void RegisterSaleViaStld(StldNewEventMessage message)
        {
            try
            {
                var stldXml = XElement.Parse(message.Event);

                // Only events whose status equals "Paid", ignoring case, become sales.
                if (!StldToSaleTransform.GetSaleStatus(stldXml).Equals(PaidStatus, StringComparison.InvariantCultureIgnoreCase))
                    return;
                
                var saleKey = StldToSaleTransform.GetOrderKey(stldXml);

                // An order key that is already stored is skipped, so a redelivered event is not
                // stored twice.
                if (OrdersDb.QuerySaleByOrderKey(saleKey) != null)
                    return;

                Log.WriteDebug("Registering sale {0} via STLD.".Fmt(saleKey));

                Sale sale = StldToSaleTransform.StldToSale(stldXml);
                OrdersDb.StoreSale(sale);
            }
            catch (Exception ex)
            {
                Log.WriteDebug("Could not store a Sale object via STLD.", ex);
            }
        }

        #endregion

        #region Components
        
        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            // The command is registered whether or not WAY runs, and OnStopping unregisters it
            // unconditionally.
            instance.RegisterZaldeVioCommand(RegisterSaleKey, RegisterSale);

            // True when any WAY service has startonload set to "true", ignoring case. A missing
            // attribute counts as "false".
            _isWayRunning =
                instance.GetServices("WAY")
                    .Any(c => instance
                        .GetServiceAttributes(c, "startonload", "false")
                        .Equals("true", StringComparison.CurrentCultureIgnoreCase));

            if (_isWayRunning)
            {
                Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.Np6ViewAdapter.dll", null, true, true);
                Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.OrdersDb.dll", null, true, true);
                SetConfiguration(instance);

                Log.WriteDebug("Waystation service detected, this node will receive STLD sales.");
                // Not awaited, so OnStarting returns while the retry loop keeps running.
                SubscribeToReceiveMessagesAsync();
            }
            else
            {
                Log.WriteDebug("Waystation service not detected, this node will not receive STLD sales.");
                MessageHub.Unsubscribe(StldNewEventMessage.DefaultTopic);
            }
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            instance.UnregisterZaldeVioCommand(RegisterSaleKey, RegisterSale);
        }
        #endregion
        #region Querys

        /// <summary>
        /// Loops until Ping returns true, then subscribes once and exits. A false result and a
        /// thrown exception both lead to the 10-second wait.
        /// </summary>
        private async Task SubscribeToReceiveMessagesAsync()
        {
            while (true)
            {
                try
                {
                    if (OrdersDb.Ping())
                    {
                        Log.WriteDebug(string.Format("OrdersDb plugin is responsive. Subscribing to {0}.", StldNewEventMessage.DefaultTopic));
                        MessageHub.SubscribeDurable<StldNewEventMessage>(StldNewEventMessage.DefaultTopic
                            , new { Name = "TRX_Sale" }
                            , RegisterSaleViaStld);
                        break;
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteDebug(string.Format("Failed to Ping OrdersDb plugin. {0}", ex.Message));
                }

                Log.WriteDebug(string.Format("OrdersDb plugin still not started. Waiting for 10 seconds to try to subscribe to {0} again.", StldNewEventMessage.DefaultTopic));
                await TaskEx.Delay(TimeSpan.FromSeconds(10));
            }
        }

        /// <summary>
        /// Builds the Np6ViewAdapter section by mapping the Store.wide Np6ViewAdapter parameter
        /// shouldStoreViews to ShouldStoreViews, with default "false". The mapping is set before
        /// Commit writes it.
        /// </summary>
        private static void SetConfiguration(INp6IntegratorPlugin instance)
        {
            var builder = instance.CreateConfigurationSectionBuilder("Np6ViewAdapter");

            builder
                .FromConfiguration("Store.wide", "Np6ViewAdapter", (mapper) =>
                {
                    mapper.MapParameter("shouldStoreViews", "ShouldStoreViews", "false");
                });

            builder
                .Commit();
        }

        #endregion
    }
}
