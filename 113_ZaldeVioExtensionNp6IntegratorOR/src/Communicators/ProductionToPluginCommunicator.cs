/*
 * Receives production-system commands on each configured ORB service resource and relays them to
 * ORB plugin instances running on other nodes. Register adds a messaging resource per service name
 * and binds five command codes to handlers. Each handler answers with a reply that carries the
 * same command back to the source. Order handlers parse the message into a production order and
 * push it to the remote ORB proxy for the message's destination node. Subscribe also records the
 * source as that node's restaurant area. Remote proxies are created on first use and cached per
 * node name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Contracts.ORB;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Extension.Np6Integrator.ORB.Extensions;
using ZaldeVio.Extension.Np6Integrator.ORB.Model;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Np6Messaging;
using ZaldeVio.Framework.Tracing;

namespace ZaldeVio.Extension.Np6Integrator.ORB.Communicators
{
    [Export(typeof(ICommunicator))]
    public class ProductionToPluginCommunicator : ICommunicator
    {
        /// <summary>
        /// Proxy cache keyed by node name, ignoring case, so "Node1" and "node1" share one proxy.
        /// </summary>
        private readonly ConcurrentDictionary<string, IORB> _orbProxies =
            new ConcurrentDictionary<string, IORB>(StringComparer.InvariantCultureIgnoreCase);

        [Import]
        internal ILogger Logger;

        [Import]
        internal ITrace Trace;

        [Import]
        internal IConfigurationManager ConfigurationManager;

        [Import]
        internal IServiceRouting ServiceRouting { get; set; }

        [Import]
        internal IORB ORBPlugin;

        public void Register(INp6IntegratorPlugin instance, IEnumerable<string> orbServices)
        {
            orbServices.ForEach(orbService => SubscribeToProductionEvents(instance, orbService));
        }

        public void Unregister(INp6IntegratorPlugin instance, IEnumerable<string> orbServices)
        {
            orbServices.ForEach(resourceName => UnsubscribeToProductionEvents(instance, resourceName));
        }

        /// <summary>
        /// If one call throws, the exception is only traced; the resource and any handlers added
        /// before the failure stay registered.
        /// </summary>
        private void SubscribeToProductionEvents(INp6IntegratorPlugin instance, string orbService)
        {
            try
            {
                instance.Messaging.AddResource(orbService);
                instance.Messaging.AddMsgHandler((short)AlridexCommand.SendReceiveOrder, orbService, SendOrder);
                instance.Messaging.AddMsgHandler((short)AlridexCommand.Serve, orbService, Serve);
                instance.Messaging.AddMsgHandler((short)AlridexCommand.Subscribe, orbService, Subscribe);
                instance.Messaging.AddMsgHandler((short)AlridexCommand.DeliverOrder, orbService, DeliverOrder);
                instance.Messaging.AddMsgHandler((short)AlridexCommand.SetData, orbService, SetData);
            }
            catch (Exception  ex)
            {
                Trace.Write(string.Format("ProductionToPluginCommunicator SubscribeToProductionEvents - ex: {0} - {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Param is parsed as UTF-8 text. For example, the bytes of "18003" equal
        /// SetDataParamCleanUp and trigger ClearOrders on the destination node. Text that does not
        /// parse leaves parameter at 0, which never matches, so the message is only logged. The
        /// payload is logged and not otherwise used.
        /// </summary>
        private NpMessage SetData(NpMessage message, string source)
        {
            Trace.Write(string.Format("[ORB] SetData NP6Messaging Dest: {0} cmd: {1}", message.Destination, message.Command));

            short parameter;
            short.TryParse(Encoding.UTF8.GetString(message.Param), out parameter);

            var payload = string.Empty;

            if (message.Payload != null)
            {
                payload = Encoding.UTF8.GetString(message.Payload);
            }

            Logger.WriteDebug(string.Format("[ORB] SetData {0} Payload: {1}", parameter, payload));

            if (parameter == (short)AlridexCommand.SetDataParamCleanUp)
            {
                Logger.WriteDebug(string.Format("[ORB] SetData {0}- Removing Orders", parameter));
                SendCleanUpToPlugin(message.Destination);
            }

            // The acknowledgement echoes the command with no parameter or payload, addressed to
            // the sender.
            return new NpMessage(message.Command, null, null, source);
        }

        /// <summary>
        /// Removes the resource, then removes a handler for every AlridexCommand value, including
        /// values that Register never binds.
        /// </summary>
        private static void UnsubscribeToProductionEvents(INp6IntegratorPlugin instance, string resourceName)
        {
            instance.Messaging.RemoveResource(resourceName, true);
            foreach (var value in Enum.GetValues(typeof(AlridexCommand)))
            {
                instance.Messaging.RemoveMsgHandler((short)value, resourceName);
            }
        }

        /// <summary>
        /// Only traces and acknowledges; no order is forwarded.
        /// </summary>
        private NpMessage DeliverOrder(NpMessage message, string source)
        {
            Trace.Write(string.Format("NP6Messaging Dest: {0} cmd: {1}", message.Destination, message.Command));
            return new NpMessage(message.Command, null, null, source);
        }

        /// <summary>
        /// Orders that fail IsValid are dropped without notice, but the sender still gets the usual
        /// acknowledgement.
        /// </summary>
        private NpMessage SendOrder(NpMessage message, string source)
        {
            var order = message.GetProductionOrder();
            if (order.IsValid())
            {
                SendToPlugin(message.Destination, order);
            }

            return new NpMessage(message.Command, null, null, source);
        }

        /// <summary>
        /// The sender name is stored as the destination node's restaurant area before the refresh
        /// flag is read. The reply parameter is three bytes: the character '1' or '0' as a byte,
        /// then two zero bytes. For example, a pending refresh gives { 0x31, 0, 0 }. If the remote
        /// call fails, the flag reads false and the reply starts with 0x30.
        /// </summary>
        private NpMessage Subscribe(NpMessage command, string source)
        {
            UpdateRestaurantArea(command.Destination, source);
            var updateOrders = GetAndDisableRefreshOrders(command.Destination);
            const byte dbUndefined = 0;
            const byte dbUndefined2 = 0;
            var refreshOrder = updateOrders ? '1' : '0';
            Trace.Write(string.Format("ProductionToPluginCommunicator Subscribe - Command: {0}, Destination: {1}, UpdateOrders: {2}", command.Command, command.Destination, refreshOrder == '1'));
            return new NpMessage(command.Command, new byte[] { (byte) refreshOrder, dbUndefined, dbUndefined2 }, null, source);
        }

        /// <summary>
        /// Handled exactly like SendReceiveOrder after the trace.
        /// </summary>
        private NpMessage Serve(NpMessage message, string source)
        {
            Trace.Write(string.Format("ProductionToPluginCommunicator Serve - Command: {0}, Source {1}",message.Command, source));
            return SendOrder(message, source);
        }

        /// <summary>
        /// Converts the production order to the ORB model and sends it to the proxy for the
        /// destination node. Any failure, including building the proxy, is traced and swallowed.
        /// </summary>
        private void SendToPlugin(string destination, ProductionOrder order)
        {
            try
            {
                Trace.Write(string.Format("ProductionToPluginCommunicator Send To Plugin Dest: {0} order: Id: {1} key: {2} isLanrarel?: {3} DisplayOnOrb: {4} DeliveryEarly: {5}, SaleStatus: {6} TimeStamp: {7} ProdStatus: {8} TrackSaleStatus: {9}", destination, order.OrderId, order.OrderKey, order.IsLanrarelOrder, order.DisplayOnOrb, order.IsDeliveryEarly, order.SaleStatus, order.TimeStamp, order.ProdStatus, order.TrackSaleStatus));
                GetOrbInstanceRunningOnNode(destination).SendOrder(order.ToOrbOrder());
            }
            catch (Exception ex)
            {
                Trace.Write(string.Format("ProductionToPluginCommunicator SendToPlugin - ex: {0} - {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Writes only when the node's ORB section has a RestaurantArea entry and its value differs
        /// from the new one. A missing section or entry leaves the configuration untouched.
        /// </summary>
        private void UpdateRestaurantArea(string nodeName, string newRestaurantArea)
        {
            try
            {
                var orbSection = ConfigurationManager.ReadNodeSection("ORB", nodeName);
                var restaurantArea = orbSection?.Get("RestaurantArea");

                if (restaurantArea == null || restaurantArea.ValueString == newRestaurantArea)
                {
                    return;
                }

                restaurantArea.ValueString = newRestaurantArea;
                ConfigurationManager.UpdateNodeSection(orbSection, nodeName, false, true, true);
            }

            catch (Exception ex)
            {
                Trace.Write(string.Format("ProductionToPluginCommunicator UpdateRestaurantArea - ex: {0} - {1}", ex.Message, ex.StackTrace));
            }
        }
        /// <summary>
        /// GetOrAdd builds a proxy only for a name not yet cached. Under concurrent first calls the
        /// factory may run more than once, but only one result is kept.
        /// </summary>
        private IORB GetOrbInstanceRunningOnNode(string orbName)
        {
            return _orbProxies.GetOrAdd(orbName, GetOrbOnNode);
        }

        /// <summary>
        /// Routes the locally imported ORB plugin to the named node through the service routing
        /// layer.
        /// </summary>
        private IORB GetOrbOnNode(string nodename)
        {
            return ServiceRouting.OnNode<IORB>(ORBPlugin, nodename);
        }

        /// <summary>
        /// Returns false whenever the remote call throws, so callers cannot tell a failure from "no
        /// refresh pending".
        /// </summary>
        private bool GetAndDisableRefreshOrders(string commandDestination)
        {
            var result = false;
            try
            {
                result = GetOrbInstanceRunningOnNode(commandDestination).GetAndDisableRefreshOrders();
            }

            catch (Exception ex)
            {
                Trace.Write(string.Format("ProductionToPluginCommunicator GetAndDisableRefreshOrders - ex: {0} - {1}", ex.Message, ex.StackTrace));
            }

            return result;
        }
        /// <summary>
        /// Asks the ORB on the destination node to clear its orders; errors are traced and not
        /// rethrown.
        /// </summary>
        private void SendCleanUpToPlugin(string destination)
        {
            try
            {
                Trace.Write(string.Format("ProductionToPluginCommunicator Send Clean Up To Plugin Dest: {0}", destination));
                GetOrbInstanceRunningOnNode(destination).ClearOrders();
            }
            catch (Exception ex)
            {
                Trace.Write(string.Format("ProductionToPluginCommunicator SendToPlugin - ex: {0} - {1}", ex.Message, ex.StackTrace));
            }
        }
    }
}
