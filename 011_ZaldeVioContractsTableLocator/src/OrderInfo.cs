/*
 * Serializable record for one order as returned by ITableLocator.GetOrdersInfo. It combines the
 * tracked tag, order identifiers, customer and POS details, and an Error string.
 */
using System;

namespace ZaldeVio.Contracts.TableLocator
{
    [Serializable]
    public class OrderInfo
    {
        public string TagId { get; set; }
        public string LocatorInformation { get; set; }
        public string OrderKey { get; set; }
        public string OrderNumber { get; set; }
        public string OrderCode { get; set; }
        public string CustomerReadinessStatus { get; set; }
        public string FulfillmentType { get; set; }
        /// <summary>
        /// The three locator timestamps are nullable, so an order can lack them, whereas
        /// BusinessDay and SaleDate always hold a value.
        /// </summary>
        public DateTime? LocatorStartDate { get; set; }
        public DateTime? LocatorServeDate { get; set; }
        public DateTime? LocatorEndDate { get; set; }
        public DateTime BusinessDay { get; set; }
        public DateTime SaleDate { get; set; }
        public string CustomerName { get; set; }
        public int PosIdOrderTaker { get; set; }
        public int PosIdTender { get; set; }
        public string Error { get; set; }
    }
}
