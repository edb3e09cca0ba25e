namespace ZaldeVio.Contracts.ORB.Configurations.DefaultParameters
{
    public static class DefaultWayOfWork
    {
        /// <summary>
        /// Default value for Monitor Type of the WayOfWork
        /// </summary>
        public static string MonitorType
        {
            // "regular" matches neither MonitorTypes constant, so it means neither the Orb nor the
            // MiniOrb type.
            get { return "regular"; }
        }
    }
}
