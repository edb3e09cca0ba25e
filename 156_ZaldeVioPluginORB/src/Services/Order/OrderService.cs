using ZaldeVio.Plugin.ORB.Communicators;
using ZaldeVio.Plugin.ORB.Communicators.ToExtensionCommands;
using ZaldeVio.Plugin.ORB.Services.MessageHub;
using ZaldeVio.Contracts.ORB;
using ZaldeVio.Contracts.ORB.Configurations;
using ZaldeVio.Contracts.ORB.Filters;
using ZaldeVio.Contracts.ORB.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Tracing;

namespace ZaldeVio.Plugin.ORB.Services.Order
{
    [Export(typeof(IOrderService))]
    public class OrderService : IOrderService
    {
        /// <summary>
        /// Gets the orders.
        /// </summary>
        /// <value>
        /// The orders.
        /// </value>
        public IList<Contracts.ORB.Model.Order> Orders { get; }

        private readonly object _thisLock = new object();

        /// <summary>
        /// The communicator.
        /// </summary>
        [Import]
        internal ICommunicator Communicator;

        /// <summary>
        /// The logger.
        /// </summary>
        [Import]
        internal ILogger Logger;

        /// <summary>
        /// The trace.
        /// </summary>
        [Import]
        internal ITrace Trace;

        /// <summary>
        /// The message hub handler.
        /// </summary>
        [Import(typeof(MessageHubToExtention))]
        internal IMessageHubHandler MessageHub;

        /// <summary>
        /// The orb configuration.
        /// </summary>
        [Import]
        internal OrbConfiguration OrbConfiguration;

        /// <summary>
        /// The orb filters.
        /// </summary>
        [ImportMany(typeof(IOrbFilter))]
        public IEnumerable<IOrbFilter> Filters;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderService"/> class.
        /// </summary>
        public OrderService()
        {
            // The list is never replaced, only changed in place. Insert, BumpOrders and
            // ClearOrders lock it.
            Orders = new List<Contracts.ORB.Model.Order>();
        }

        /// <summary>
        /// Starts the filters.
        /// </summary>
        public void StartFilters()
        {
            Filters.Each(f => f.Start());
        }

        /// <summary>
        /// Inserts or update an order.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <returns>True if the order is inserted or updated,</returns>
        public bool InsertOrUpdateOrder(Contracts.ORB.Model.Order order)
        {
            if (!OrderIsValid(order))
            {
                return false;
            }

            Trace.Write($"OrderService.InsertOrUpdateOrder Key: {order.Key}");

            lock (_thisLock)
            {
                // Matching is by Key only. An incoming order always replaces a stored one unless
                // the status is unchanged.
                var orderToRemove = Orders.FirstOrDefault(it => it.Key == order.Key);

                // If the status is the same, the incoming order is dropped and false is returned,
                // so the caller does not resend it.
                if (orderToRemove != null && order.OrderStatus.CurrentOrderStatus == orderToRemove.OrderStatus.CurrentOrderStatus)
                {
                    return false;
                }

                if (orderToRemove != null)
                {
                    Orders.Remove(orderToRemove);
                }


                // A partially paid table order is turned into Closed and not stored, but true is
                // still returned so the caller passes it on.
                if (order.OrderStatus.CurrentOrderStatus == Np6SaleStatus.PartiallyPaid && !string.IsNullOrEmpty(order.TableTagId))
                {
                    order.OrderStatus.CurrentOrderStatus = Np6SaleStatus.Closed;
                    order.OrderStatus.Description = "Closed";
                    return true;
                }

                // Delivered orders leave the list: the old copy was removed above and the new one
                // is not added.
                if (order.OrderStatus.CurrentOrderStatus != Np6SaleStatus.Delivered)
                {
                    Orders.Add(order);
                }

                return true;
            }
        }

       /// <summary>
        /// Re-forwarding the orders that was not moved to ready.
        /// </summary>
        /// <param name="timeToBeBumped">The time to be bumped.</param>
        /// <param name="orderStatus">Status of the order.</param>
        public void BumpOrders(int timeToBeBumped, string orderStatus)
        {
            List<Contracts.ORB.Model.Order> ordersToBump;
            lock (_thisLock)
            {
                ordersToBump = Orders.Where(it => CanOrderBeBumped(orderStatus, timeToBeBumped, it)).ToList();
            }

            ordersToBump.Each(BumpOrder);
        }

        private static bool CanOrderBeBumped(string status, int timeToBeBumped, Contracts.ORB.Model.Order order)
        {
            // The order is eligible once at least timeToBeBumped minutes have passed since
            // creation, e.g. created 12:00 with 5 gives 12:05. The status text is compared
            // ignoring case.
            return Clock.Now >= order.CreationTime.AddMinutes(timeToBeBumped) && order.OrderStatus.Description.Equals(status, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Bump the specific order.
        /// </summary>
        /// <param name="order">The order.</param>
        private void BumpOrder(Contracts.ORB.Model.Order order)
        {
            Trace.Write($"OrderService.BumpOrder Key: {order.Key}");
            // Goes out on the extension hub, so the deliver command is published under the bump
            // topic, not the UI topic.
            var command = new CommandDeliverOrder(MessageHub, order.Key, OrbConfiguration.RestaurantArea.Value);
            Communicator.ExecuteCommand(command);
        }

        /// <summary>
        /// Checks whether the order is valid and should be inserted.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <returns>True if the order is valid, otherwise false.</returns>
        private bool OrderIsValid(Contracts.ORB.Model.Order order)
        {
            if (order == null)
            {
                Logger.WriteDebug("Parameter Order is null");
                return false;
            }

            if (string.IsNullOrEmpty(order.Key))
            {
                Logger.WriteDebug("Parameter OrderKey is null or empty");
                return false;
            }

            if (string.IsNullOrEmpty(order.Major))
            {
                Logger.WriteDebug("Parameter OrderMajor is null or empty");
                return false;
            }

            // Key, Major and status are checked before the filters run; an order passes only if
            // every filter accepts it.
            if (order.OrderStatus.CurrentOrderStatus == null)
            {
                Logger.WriteDebug("Parameter CurrentOrderStatus is null or empty");
                return false;
            }

            return Filters.All(it => it.Filter(order));
        }

        /// <summary>
        /// Clears the orders.
        /// </summary>
        public void ClearOrders()
        {
            lock (_thisLock)
            {
                Orders.Clear();
            }
        }
    }
}
