/*
 * Event payload carrying the new cash drawer status to subscribers.
 */
namespace ZaldeVio.Contracts.PosContracts.CashDrawer.Models
{
    using System;

    public class CashDrawerStatusChangedEventArgs : EventArgs
    {
        public CashDrawerStatus Status { get; set; }
    }
}
