/*
 * Carries one order as an ORB message: keys and display identifiers, front and remote pod types,
 * creation and order times, display and delivery flags, status, and items.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.ORB.Messages;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

namespace ZaldeVio.Contracts.ORB.Model
{
    public class Order : MessageOrbBase
    {
        public Order()
        {
            // Status starts as an empty OrderStatus, so its fields can be set right after
            // construction.
            OrderStatus = new OrderStatus();
        }

        public OrderStatus OrderStatus { get; set; }
        public string HomeDeliveryOrderId { get; set; }
        public string Key { get; set; }
        public string Major { get; set; }
        public string DisplayId { get; set; }
        public DateTime CreationTime { get; set; }
        public PodType Pod { get; set; }
        public PodType RemPod { get; set; }
        public string Pos { get; set; }
        public bool IsLanrarelOrder { get; set; }
        public bool IsDeliveryEarly { get; set; }
        public bool ShouldDisplayOnOrb { get; set; }
        public DateTime OrderTime { get; set; }
        /// <summary>
        /// Computed from Clock.Now on every read, not stored.
        /// </summary>
        public DateTime ServerDateTime => Clock.Now;
        public string TableTagId { get; set; }
        public IEnumerable<Item> Items { get; set; }
    }
}
