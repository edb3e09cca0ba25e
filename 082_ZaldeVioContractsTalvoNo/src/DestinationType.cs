namespace ZaldeVio.Contracts.TalvoNo
{
    /// <summary>
    /// The type of a routing destination.
    /// </summary>
    public enum DestinationType
    {
        /// <summary> Unknown destination </summary>
        Unknown = 0,

        /// <summary> Production destination </summary>
        Production = 1,
        ProductionArea = Production,  // name used by callers built against another version

        /// <summary> Expedition destination </summary>
        Expedition = 2,
        Expo = Expedition,  // name used by callers built against another version

        /// <summary> Store destination </summary>
        Store = 3,
        StoreArea = Store,  // name used by callers built against another version

        // Further values named by callers built against another version of this enum.
        Chute = 4
    }
}
