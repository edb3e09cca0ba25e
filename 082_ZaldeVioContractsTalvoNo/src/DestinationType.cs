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

        /// <summary> Expedition destination </summary>
        Expedition = 2,

        /// <summary> Store destination </summary>
        Store = 3
    }
}
