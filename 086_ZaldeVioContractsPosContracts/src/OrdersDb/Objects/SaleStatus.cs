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

        /// <summary>
        /// Sale stored.
        /// </summary>
        [EnumMember]
        Stored = 0x0040,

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

        /// <summary>
        /// Sale voided.
        /// </summary>
        [EnumMember]
        Voided = 0x00_0800,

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

        /// <summary>
        /// All status mask.
        /// </summary>
        AllStatusMask = 0x39F7
    }
}
