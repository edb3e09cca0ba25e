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

        /// <summary>
        /// Sale records are all deleted .HST1 thru .HEND )
        /// </summary>
        Closed = 0x0100,

        /// <summary>
        /// Sale is tendered and is on hold until expedited
        /// </summary>
        Held = 0x0200,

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

        /// <summary>
        /// Triggered by order bumping
        /// </summary>
        Delivered = 0x100000,

        /// <summary>
        /// Sale status in Refund process
        /// </summary>
        Refund = 0x400000
    }
}
