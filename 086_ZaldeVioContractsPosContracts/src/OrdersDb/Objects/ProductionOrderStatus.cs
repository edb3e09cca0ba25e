namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// ProductionOrder items data status.
    /// </summary>
    [Serializable]
    [Flags]
    [DataContract]
    public enum ProductionOrderStatus
    {
        /// <summary>
        /// The in progress.
        /// </summary>
        [EnumMember]
        InProgress = 0x0000,

        /// <summary>
        /// The held.
        /// </summary>
        [EnumMember]
        Held = 0x00000200,

        /// <summary>
        /// The served.
        /// </summary>
        [EnumMember]
        Served = 0x00000400,

        /// <summary>
        /// The crash pointed.
        /// </summary>
        [EnumMember]
        CrashPointed = 0x00004000,

        /// <summary>
        /// The prepared.
        /// </summary>
        [EnumMember]
        Prepared = 0x00008000,

        /// <summary>
        /// The runner held.
        /// </summary>
        [EnumMember]
        RunnerHeld = 0x00010000,

        /// <summary>
        /// The undo.
        /// </summary>
        [EnumMember]
        Undo = 0x00020000,

        /// <summary>
        /// The initiated.
        /// </summary>
        [EnumMember]
        Initiated = 0x00040000,

        /// <summary>
        /// The undo init.
        /// </summary>
        [EnumMember]
        UndoInit = 0x00080000,

        /// <summary>
        /// The delivered.
        /// </summary>
        [EnumMember]
        Delivered = 0x00100000,

        /// <summary>
        /// The merged.
        /// </summary>
        [EnumMember]
        Merged = 0x00200000,

        /// <summary>
        /// The production voided.
        /// </summary>
        [EnumMember]
        ProductionVoided = 0x00400000,

        /// <summary>
        /// The all status mask.
        /// </summary>
        AllStatusMask = 0x007FC600
    }
}
