/*
 * Models the XML "View" element built by NpMessageExtensions and converts it into an ORB Order.
 * IsValid requires a non-blank order key and major. ToOrbOrder takes its status from
 * GetOrderStatus, which ranks status flags from TrackSaleStatus and ProdStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZaldeVio.Contracts.ORB;
using ZaldeVio.Contracts.ORB.Helpers;
using ZaldeVio.Contracts.ORB.Model;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

namespace ZaldeVio.Extension.Np6Integrator.ORB.Model
{
    [XmlRoot("View")]
    public class ProductionOrder
    {
        [XmlAttribute("businessDay")]
        public string BusinessDay { get; set; }

        [XmlAttribute("timeStamp")]
        public string TimeStamp { get; set; }

        [XmlAttribute("transactionKind")]
        public string TransactionKind { get; set; }

        [XmlAttribute("saleStatus")]
        public int SaleStatus { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlAttribute("trackSaleStatus")]
        public int TrackSaleStatus { get; set; }

        [XmlElement("ViewTimes")]
        public ViewTime ViewTimes { get; set; }

        [XmlAttribute("orderId")]
        public string OrderId { get; set; }

        [XmlAttribute("prodStatus")]
        public int ProdStatus { get; set; }

        [XmlAttribute("major")]
        public string Major { get; set; }

        [XmlAttribute("homeDeliveryOrderId")]
        public string HomeDeliveryOrderId { get; set; }

        [XmlAttribute("orderKey")]
        public string OrderKey { get; set; }

        [XmlAttribute("pod")]
        public int Pod { get; set; }

        [XmlAttribute("remPod")]
        public int RemPod { get; set; }

        [XmlAttribute("posSource")]
        public string PosSource { get; set; }

        [XmlAttribute("tenderPOS")]
        public string TenderPos { get; set; }

        [XmlAttribute("isLanrarelOrder")]
        public bool IsLanrarelOrder { get; set; }

        [XmlAttribute("isDeliveryEarly")]
        public bool IsDeliveryEarly { get; set; }

        [XmlAttribute("displayOnOrb")]
        public bool DisplayOnOrb { get; set; }

        [XmlAttribute("tableTagId")]
        public string TableTagId { get; set; }

        [XmlElement("ItemView")]
        public List<ItemView> Items { get; set; }

        /// <summary>
        /// Both time strings must match "yyyyMMdd HH:mm:ss", and a ViewTimes element is required
        /// because it is dereferenced directly. A missing Items list stays null.
        /// </summary>
        public Order ToOrbOrder()
        {
            var currentStatus = GetOrderStatus();
            var orbOrder = new Order
            {
                Key = OrderKey,
                HomeDeliveryOrderId = HomeDeliveryOrderId,
                Major = Major,
                Pod = (PodType)Pod,
                RemPod = (PodType)RemPod,
                Pos = PosSource,
                OrderStatus =
                    {
                        Track = TrackSaleStatus,
                        CurrentOrderStatus = currentStatus
                    },
                Items = Items?.Select(AddItem).ToList(),
                CreationTime = StringHelper.ToDateTimeUtc(TimeStamp, "yyyyMMdd HH:mm:ss"),
                TableTagId = TableTagId,
                OrderTime = StringHelper.ToDateTimeUtc(ViewTimes.OrderTime, "yyyyMMdd HH:mm:ss")
            };
            // Holds the enum member name of the chosen status, or an empty string when no status
            // was found.
            orbOrder.OrderStatus.Description = currentStatus == null ? string.Empty : Enum.GetName(typeof(Np6SaleStatus), currentStatus);
            orbOrder.IsLanrarelOrder = IsLanrarelOrder;
            orbOrder.IsDeliveryEarly = IsDeliveryEarly;
            orbOrder.ShouldDisplayOnOrb = DisplayOnOrb;
            return orbOrder;
        }

        private static Item AddItem(ItemView itemView)
        {
            return new Item { Code = itemView.Code, Quantity = itemView.Quantity };
        }

        public bool IsValid()
        {
            return !IsNullOrEmptyOrWhiteSpace(OrderKey) && !IsNullOrEmptyOrWhiteSpace(Major);
        }

        private static bool IsNullOrEmptyOrWhiteSpace(string value)
        {
            // True for null, empty or whitespace-only text.
            return string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value);
        }

        private Np6SaleStatus? GetOrderStatus()
        {
            Np6SaleStatus? lastStatusFound;
            lastStatusFound = null;

            // Uses ProdStatus unless it is exactly RUNNING or ERROR, in which case TrackSaleStatus
            // supplies the flags instead.
            var np6OrderStatus = (Np6SaleStatus)(ProdStatus != (int)Np6SaleStatus.RUNNING && ProdStatus != (int)Np6SaleStatus.ERROR ? ProdStatus : TrackSaleStatus);
            var trackingStatus = (Np6SaleStatus)TrackSaleStatus;

            // Redirect and hold flags are read from the tracking status and win over every
            // production flag, checked in this fixed order.
            if (trackingStatus.HasFlag(Np6SaleStatus.RedirectingToOtp))
                return Np6SaleStatus.RedirectingToOtp;

            if (trackingStatus.HasFlag(Np6SaleStatus.RedirectingToRem))
                return Np6SaleStatus.RedirectingToRem;

            if (trackingStatus.HasFlag(Np6SaleStatus.DeliverEarlyOnHoldForRem))
                return Np6SaleStatus.DeliverEarlyOnHoldForRem;

            // A closed order reports OrderWasDelivered when it is also served, otherwise
            // OrderClosed.
            if (np6OrderStatus.HasFlag(Np6SaleStatus.OrderClosed))
                return (np6OrderStatus.HasFlag(Np6SaleStatus.OrderServed) ? Np6SaleStatus.OrderWasDelivered : Np6SaleStatus.OrderClosed);

            // New, Commited and Modified each overwrite the earlier match, so an order with both
            // New and Modified set reports Modified.
            if (np6OrderStatus.HasFlag(Np6SaleStatus.OrderNew))
                lastStatusFound = Np6SaleStatus.OrderNew;

            if (np6OrderStatus.HasFlag(Np6SaleStatus.OrderCommited))
                lastStatusFound = Np6SaleStatus.OrderCommited;

            if (np6OrderStatus.HasFlag(Np6SaleStatus.OrderModified))
                lastStatusFound = Np6SaleStatus.OrderModified;

            // Kitchen-finished returns at once unless the delivered flag is also set, in which
            // case checking falls through to Invoiced.
            if (np6OrderStatus.HasFlag(Np6SaleStatus.OrderToKitchenFinishedInStore) && !np6OrderStatus.HasFlag(Np6SaleStatus.OrderWasDelivered))
                return Np6SaleStatus.OrderToKitchenFinishedInStore;

            if (np6OrderStatus.HasFlag(Np6SaleStatus.Invoiced))
                lastStatusFound = Np6SaleStatus.Invoiced;

            // Null when no checked flag matched.
            return lastStatusFound;
        }
    }
}
