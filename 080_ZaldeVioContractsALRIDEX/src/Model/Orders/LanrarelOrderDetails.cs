/*
 * Plain settable data for an order's display state: the area, the table tag, the delivery and
 * readiness flags, and the alert cell's title, colours, message key and colour-change time.
 */
using System;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class LanrarelOrderDetails
    {
        public int Area { get; set; }
        public string TableTagId { get; set; }
        public bool IsDeliveryEarly { get; set; }
        public bool IsOrderReady { get; set; }
        public bool IsAlertCell { get; set; }

        public string AlertCellTitle { get; set; }

        public string AlertCellBackgroundColor { get; set; }
        public string DisplayAlertColorBeforeAlert { get; set; }
        public string DisplayAlertColorOnAlert { get; set; }
        public string DisplayAlertMsgKey { get; set; }
        /// <summary>
        /// Nullable, so it can hold no time at all.
        /// </summary>
        public DateTime? TimeToChangeColor { get; set; }
    }
}
