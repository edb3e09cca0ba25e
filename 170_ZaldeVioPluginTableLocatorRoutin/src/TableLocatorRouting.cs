/*
 * Hosts the plugin as a service: OnLoad rebuilds orders in the repository, OnStart subscribes to
 * table locator messages, BeforeRoute hands routing hooks to RoutingProcessor, and
 * ProcessNotification purges old orders. Incoming table messages update the matching orders
 * through TableLocatorHelper and can trigger a stop-tracking message for the tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Notification;
using ZaldeVio.Contracts.TableLocator;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.ServiceContracts;
using ZaldeVio.Plugin.TableLocatorRouting.Helpers;
using ZaldeVio.Plugin.TableLocatorRouting.Model;

namespace ZaldeVio.Plugin.TableLocatorRouting
{
    [Export(typeof(ITableLocatorRouting))]
    public class TableLocatorRouting : ServiceBase, ITableLocatorRouting
    {
        /// <summary>
        /// Exporting the field lets other MEF parts import this same Config instance.
        /// </summary>
        [Export(typeof(Config))]
        public Config Config = new Config();

        public override IEnumerable<LogDescriptor> LogTable
        {
            get { return Logs.Table; }
        }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IRoutingProcessor RoutingProcessor { get; set; }

        [Import]
        public ITableLocatorHelper TableLocatorHelper { get; set; }

        public BeforeRouteHookResponse BeforeRoute(BeforeRouteHookRequest request)
        {
            return RoutingProcessor.BeforeRoute(request);
        }

        public override void OnLoad()
        {
            ModelRepository.ReCreateOrdersOnRestart();
        }

        public override void OnStart()
        {
            MessageHub.Subscribe<TableLocatorSendTableMessage>("TableLocatorSendTableMessage", HandleTableLocatorSendTableMessage);
        }

        public NotificationResponse ProcessNotification()
        {
            var timeToKeep = Config.TimeToKeepOrders.Value;
            // With the default of two hours, a notification at 14:00 UTC purges orders older than
            // 12:00 UTC.
            var someTimeAgo = DateTime.UtcNow.Add(-timeToKeep);
            ModelRepository.PurgeOrdersOlderThan(someTimeAgo);
            return new NotificationResponse { ResponseCode = NotificationResponseCodeEnum.Success };
        }

        private void HandleTableLocatorSendTableMessage(TableLocatorSendTableMessage message)
        {
            // Table IDs are applied first, so the orders are updated even when no stop-tracking
            // message follows.
            TableLocatorHelper.SetTableIdAndRefreshOrders(message);

            // The status is compared to the exact string "Customer Fulfilled", so any other
            // spelling or case publishes nothing.
            if (Config.TableLocator.LocatorDeviceAfterBumpTracking.Value && message.CustomerReadinessStatus == "Customer Fulfilled")
            {
                var msg = new TableLocatorMessage()
                {
                    TagId = message.TagId,
                    Track = false
                };

                MessageHub.PublishAsync(msg);
            }
        }
    }
}
