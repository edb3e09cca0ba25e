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

        SERVED = Served,  // name used by callers built against another version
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

        Complete = Prepared,  // name used by callers built against another version
        COMPLETE = Prepared,  // name used by callers built against another version
        OrderComplete = Prepared,  // name used by callers built against another version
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

        CANCELED = ProductionVoided,  // name used by callers built against another version
        IsCancelled = ProductionVoided,  // name used by callers built against another version
        OrderVoided = ProductionVoided,  // name used by callers built against another version
        /// <summary>
        /// The production voided.
        /// </summary>
        [EnumMember]
        ProductionVoided = 0x00400000,

        AllProductionOrderStatuses = AllStatusMask,  // name used by callers built against another version
        /// <summary>
        /// The all status mask.
        /// </summary>
        AllStatusMask = 0x007FC600,

        // Further values named by callers built against another version of this enum.
        [EnumMember]
        IsWrittenOff = 0x0080_0000,
        [EnumMember]
        NotRouted = 0x0100_0000,
        EXPO = OnExpo,  // name used by callers built against another version
        [EnumMember]
        OnExpo = 0x1000_0001,
        [EnumMember]
        TOP_COMPLETE = 0x1000_0002,
        [EnumMember]
        UNKNOWN = 0x1000_0003,
        [EnumMember]
        None = 0x1000_0004,
        [EnumMember]
        NotSet = 0x1000_0005,
        [EnumMember]
        ServedInProduction = 0x1000_0006,
        [EnumMember]
        SendingToLanrarelProduction = 0x1000_0007,
        [EnumMember]
        ReadyForServing = 0x1000_0008,
        [EnumMember]
        RecallLanrarel = 0x1000_0009,
        [EnumMember]
        DisableLanrarelBeforeProduction = 0x1000_000A,
        [EnumMember]
        NoLanrarelAction = 0x1000_000B,
        [EnumMember]
        PreviouslyRouteElseWhere = 0x1000_000C,
        [EnumMember]
        Dispatched = 0x1000_000D,
        [EnumMember]
        OrderFinished = 0x1000_000E,
        [EnumMember]
        ChangeInLocation = 0x1000_000F
    }
}
