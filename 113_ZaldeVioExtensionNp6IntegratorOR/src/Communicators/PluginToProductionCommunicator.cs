/*
 * Forwards bump-order notifications from the internal message hub to the production system through
 * the plugin's messaging channel. Register stores the plugin instance and subscribes DeliverOrder
 * to the "BumpOrderMessage" topic. Each message then becomes a DeliverOrder request, and the reply
 * is only traced. Register must run before any message arrives, because DeliverOrder uses the
 * stored instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Text;
using ZaldeVio.Contracts.ORB.Messages;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Extension.Np6Integrator.ORB.Model;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Np6Messaging;
using ZaldeVio.Framework.Tracing;

namespace ZaldeVio.Extension.Np6Integrator.ORB.Communicators
{
    [Export(typeof(ICommunicator))]
    public class PluginToProductionCommunicator : ICommunicator
    {
        private INp6IntegratorPlugin _instance;

        [Import]
        internal IMessageHub MessageHub;

        [Import]
        internal ITrace Trace;

        public void Register(INp6IntegratorPlugin instance, IEnumerable<string> orbServices)
        {
            _instance = instance;
            SubscribeMessageHubEvents();
        }

        /// <summary>
        /// The subscription is removed by topic name alone; neither argument is consulted.
        /// </summary>
        public void Unregister(INp6IntegratorPlugin instance, IEnumerable<string> orbServices)
        {
            MessageHub.Unsubscribe("BumpOrderMessage");
        }
        private void SubscribeMessageHubEvents()
        {
            MessageHub.Subscribe<BumpOrderMessage>("BumpOrderMessage", DeliverOrder);
        }

        /// <summary>
        /// Catches and traces every exception, so a failed send never propagates back to the hub
        /// publisher.
        /// </summary>
        private void DeliverOrder(BumpOrderMessage message)
        {
            try
            {
                var orderKey = message.OrderKey.ToString(CultureInfo.InvariantCulture);
                Trace.Write(string.Format("DeliverOrder Sender: {0} OrderKey: {1}", message.Sender, orderKey));


                // The key is formatted with the invariant culture so the bytes sent do not depend
                // on the machine's locale. The last argument is an empty byte array.
                var messageReceived =
                    _instance.Messaging.SendReceive((short) AlridexCommand.DeliverOrder, message.Sender, message.RestaurantArea,
                        Encoding.ASCII.GetBytes(orderKey), Encoding.ASCII.GetBytes(string.Empty));


                Trace.Write(string.Format("DeliverOrder Command: {0} Destination: {1}", messageReceived.Command,
                    messageReceived.Destination));
            }
            catch (Exception ex)
            {
                Trace.Write(string.Format("DeliverOrder Exception Message: {0}", ex.Message));
                Trace.Write(string.Format("DeliverOrder Exception StackTrace: {0}", ex.StackTrace));
            }
        }
    }
}
