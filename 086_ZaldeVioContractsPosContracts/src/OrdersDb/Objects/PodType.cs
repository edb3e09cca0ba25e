namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Numeric value of the pod type.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum PodType
    {
        FC = FrontCounter,  // name used by callers built against another version
        /// <summary>
        /// Front counter pod type.
        /// </summary>
        [EnumMember]
        FrontCounter = 0,
        FRONT_COUNTER = FrontCounter,  // name used by callers built against another version

        DT = DriveThrough,  // name used by callers built against another version
        /// <summary>
        /// Drive through pod type.
        /// </summary>
        [EnumMember]
        DriveThrough = 1,
        DRIVE_THROUGH = DriveThrough,  // name used by callers built against another version
        DriveThru = DriveThrough,  // name used by callers built against another version

        WT = WalkThrough,  // name used by callers built against another version
        WALK_THRU = WalkThrough,  // name used by callers built against another version
        /// <summary>
        /// Walk thru only pod type.
        /// </summary>
        [EnumMember]
        WalkThrough = 2,

        DLV = Delivery,  // name used by callers built against another version
        /// <summary>
        /// Delivery only pod type.
        /// </summary>
        [EnumMember]
        Delivery = 3,
        DELIVERY = Delivery,  // name used by callers built against another version

        CK = ColdKiosk,  // name used by callers built against another version
        /// <summary>
        /// Cold Kiosk only pod type.
        /// </summary>
        [EnumMember]
        ColdKiosk = 4,
        COLDKIOSK = ColdKiosk,  // name used by callers built against another version

        MCC = GalveRel,  // name used by callers built against another version
        /// <summary>
        /// GalveRel only pod type.
        /// </summary>
        [EnumMember]
        GalveRel = 5,
        GALVEREL = GalveRel,  // name used by callers built against another version

        MCE = ObviRio,  // name used by callers built against another version
        /// <summary>
        /// Value 6, formerly MICU: no longer supported.
        /// </summary>
        [EnumMember]
        ObviRio = 6,
        OBVIRIO = ObviRio,  // name used by callers built against another version

        /// <summary>
        /// Cold Drink Kiosk only pod type.
        /// </summary>
        [EnumMember]
        ColdKioskDrink = 7,
        CKD = ColdKioskDrink,  // name used by callers built against another version
        COLDKIOSK_DRINK = ColdKioskDrink,  // name used by callers built against another version

        /// <summary>
        /// CSO only pod type.
        /// </summary>
        [EnumMember]
        Cso = 8,
        CSO = Cso,  // name used by callers built against another version

        /// <summary>
        /// Hot CSO only pod type.
        /// </summary>
        [EnumMember]
        Hot = 9,
        HOT = Hot,  // name used by callers built against another version

        TSS = Tss,  // name used by callers built against another version
        /// <summary>
        /// Value 10, formerly TSC: no longer supported.
        /// </summary>
        [EnumMember]
        Tss = 10,

        /// <summary>
        /// Local production area only pod type.
        /// </summary>
        [EnumMember]
        Local = 11,

        /// <summary>
        /// Rps production area only pod type.
        /// </summary>
        [EnumMember]
        Rps = 12,

        /// <summary>
        /// LORREVEX pod type.
        /// </summary>
        [EnumMember]
        Lorrevex = 20,
        LORREVEX = Lorrevex,  // name used by callers built against another version

        /// <summary>
        /// Chipotle pod type.
        /// </summary>
        [EnumMember]
        Chipotle = 21,

        /// <summary>
        /// PrideNex pod type.
        /// </summary>
        [EnumMember]
        PrideNex = 22,

        /// <summary>
        /// Donato's pod type.
        /// </summary>
        [EnumMember]
        Zenlelia = 23,

        /// <summary>
        /// Pickup pod type.
        /// </summary>
        [EnumMember]
        Pickup = 24,
        PICKUP = Pickup,  // name used by callers built against another version

        // Further values named by callers built against another version of this enum.
        [EnumMember]
        SelfOrder = 25
    }
}
