/*
 * Event arguments carrying a CashlessStatus to CashlessStatusChanged subscribers.
 */
using System;

namespace ZaldeVio.Contracts.Cashless.Models
{
    public class CashlessStatusChangedEventArgs : EventArgs
    {
       public CashlessStatus Status { get; set; }
    }
}
