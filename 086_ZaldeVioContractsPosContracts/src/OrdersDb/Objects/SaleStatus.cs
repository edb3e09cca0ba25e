namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Sale data status.
    /// </summary>
    [Serializable]
    [Flags]
    [DataContract]
    public enum SaleStatus
    {
        /// <summary>
        /// Sale just opened.
        /// </summary>
        [EnumMember]
        Start = 0x0000,

        Open = InProgress,  // name used by callers built against another version
        /// <summary>
        /// Sale in progress.
        /// </summary>
        [EnumMember]
        InProgress = 0x0001,

        /// <summary>
        /// Sale on total.
        /// </summary>
        [EnumMember]
        OnTotal = 0x0002,

        AfterTotal = Totalized,  // name used by callers built against another version
        DoRouteOrders = Totalized,  // name used by callers built against another version
        /// <summary>
        /// Sale totalized.
        /// </summary>
        [EnumMember]
        Totalized = 0x0004,

        /// <summary>
        /// Sale recalled.
        /// </summary>
        [EnumMember]
        Recalled = 0x00010,

        /// <summary>
        /// Sale is tendered with at least one payment.
        /// </summary>
        [EnumMember]
        Tendered = 0x0020,

        AfterStore = Stored,  // name used by callers built against another version
        /// <summary>
        /// Sale stored.
        /// </summary>
        [EnumMember]
        Stored = 0x0040,

        Completed = Paid,  // name used by callers built against another version
        OnPaid = Paid,  // name used by callers built against another version
        /// <summary>
        /// Sale is paid.
        /// </summary>
        [EnumMember]
        Paid = 0x0080,

        /// <summary>
        /// Sale closed.
        /// </summary>
        [EnumMember]
        Closed = 0x0100,

        OrderServed = Served,  // name used by callers built against another version
        [EnumMember]
        Served = 0x0400,  // value named by callers built against another version
        Canceled = Voided,  // name used by callers built against another version
        Void = Voided,  // name used by callers built against another version
        VoidedAsCreated = Voided,  // name used by callers built against another version
        /// <summary>
        /// Sale voided.
        /// </summary>
        [EnumMember]
        Voided = 0x00_0800,

        VoidedAsSold = LastSaleVoided,  // name used by callers built against another version
        /// <summary>
        /// Last sale voided. 
        /// </summary>
        [EnumMember]
        LastSaleVoided = 0x00_1000,
        
        /// <summary>
        /// Non accounting.
        /// </summary>
        [EnumMember]
        NonAccounting = 0x2000,

        AllSaleStatuses = AllStatusMask,  // name used by callers built against another version
        /// <summary>
        /// All status mask.
        /// </summary>
        AllStatusMask = 0x39F7,

        // Further values named by callers built against another version of this enum.
        [EnumMember]
        DiningCall = 0x0100_0000,
        [EnumMember]
        DriveThru = 0x0200_0000,
        [EnumMember]
        VoidInProgress = 0x0400_0000,
        [EnumMember]
        Saved = 0x0800_0000,
        [EnumMember]
        Finished = 0x1000_0000,
        [EnumMember]
        RIC = 0x2000_0000,
        [EnumMember]
        CCO = 0x4000_0000,
        [EnumMember]
        Transferred = int.MinValue
    }
}
