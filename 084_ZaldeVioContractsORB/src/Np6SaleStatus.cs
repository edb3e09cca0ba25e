namespace ZaldeVio.Contracts.ORB
{
    using System;

    /// <summary>
    /// Bit flags, so states can be combined; Start is 0 and cannot be tested with HasFlag.
    /// </summary>
    [Flags]
    public enum Np6SaleStatus
    {
        /// <summary>
        /// Open order
        /// </summary>
        Start = 0x0000,

        /// <summary>
        /// Order products or adjust the bag in progress
        /// </summary>
        InProgress = 0x0001,

        /// <summary>
        /// Sale in the Total screen, allow cancel and weigh
        /// </summary>
        OnTotal = 0x0002,

        /// <summary>
        /// Sale with the Show Total pressed or F2 pressed
        /// </summary>
        Totalized = 0x0004,

        /// <summary>
        /// Sale is sent to cooking preparation
        /// </summary>
        Grilling = 0x0008,

        /// <summary>
        /// Sale is invoiced and used to update A/R account
        /// </summary>
        Recalled = 0x0010,

        PartiallyPaid = Tendered,  // name used by callers built against another version
        /// <summary>
        /// Sale is on the tender screen, tender allocated
        /// </summary>
        Tendered = 0x0020,

        /// <summary>
        /// Sale is on the tender screen, no tender allocated
        /// </summary>
        Stored = 0x0040,

        /// <summary>
        /// Sale is tendered and being recorded
        /// </summary>
        Paid = 0x0080,

        OrderClosed = Closed,  // name used by callers built against another version
        /// <summary>
        /// Sale records are all deleted .HST1 thru .HEND )
        /// </summary>
        Closed = 0x0100,

        /// <summary>
        /// Sale is tendered and is on hold until expedited
        /// </summary>
        Held = 0x0200,

        OrderServed = Served,  // name used by callers built against another version
        /// <summary>
        /// Sales Id is no longer ON-LINE or On-LINE Sale/Non-Recorded code is set
        /// </summary>
        Served = 0x0400,

        /// <summary>
        /// A single item has been voided from the sale
        /// </summary>
        CurrentVoided = 0x0800,

        /// <summary>
        /// All items have  been voided from the sale
        /// </summary>
        LastVoided = 0x1000,

        /// <summary>
        /// Sale isn't to be recorded into any files
        /// </summary>
        NonAccounting = 0x2000,

        /// <summary>
        /// Deleted back to previous stage
        /// </summary>
        ProdUndo = 0x20000,

        OrderWasDelivered = Delivered,  // name used by callers built against another version
        /// <summary>
        /// Triggered by order bumping
        /// </summary>
        Delivered = 0x100000,

        /// <summary>
        /// Sale status in Refund process
        /// </summary>
        Refund = 0x400000,

        // Further values named by callers built against another version of this enum.
        OrderNew = 0x0100_0000,
        OrderCommited = 0x0200_0000,
        OrderModified = 0x0400_0000,
        OrderToKitchenFinishedInStore = 0x0800_0000,
        Invoiced = 0x1000_0000,
        RedirectingToOtp = 0x2000_0000,
        RedirectingToRem = 0x4000_0000,
        DeliverEarlyOnHoldForRem = int.MinValue,
        ERROR = -3,
        RUNNING = -2
    }
}
