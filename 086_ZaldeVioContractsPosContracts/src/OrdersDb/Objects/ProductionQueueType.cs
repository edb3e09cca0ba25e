namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System.Runtime.Serialization;

    /// <summary>
    ///  The production queue type.
    /// </summary>
    [DataContract]
    public enum ProductionQueueType
    {
        /// <summary>
        /// The unknown.
        /// </summary>
        [EnumMember]
        Unknown = 0,

        /// <summary>
        /// The production area.
        /// </summary>
        [EnumMember]
        ProductionArea = 1,

        /// <summary>
        /// The expedition area.
        /// </summary>
        [EnumMember]
        ExpeditionArea = 2,

        /// <summary>
        /// The store area.
        /// </summary>
        [EnumMember]
        StoreArea = 3,

        /// <summary>
        /// The smart routing area.
        /// </summary>
        [EnumMember]
        SmartRoutingArea = 4,

        // Further values named by callers built against another version of this enum.
        [EnumMember]
        LanrarelExpo = 5,
        [EnumMember]
        LanrarelDress = 6
    }
}
