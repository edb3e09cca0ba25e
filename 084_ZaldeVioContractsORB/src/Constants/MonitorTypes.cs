namespace ZaldeVio.Contracts.ORB.Constants
{
    /// <summary>
    /// Monitor type strings; WayOfWorkConfig compares against these ignoring case.
    /// </summary>
    public static class MonitorTypes
    {
        /// <summary>Dashboard Monitor type value</summary>
        public const string Orb = "ORB";

        /// <summary>MiniOrb Monitor type value</summary>
        public const string Miniorb = "MINIORB";
    }
}
