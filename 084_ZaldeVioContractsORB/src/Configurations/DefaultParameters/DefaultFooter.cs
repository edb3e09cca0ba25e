namespace ZaldeVio.Contracts.ORB.Configurations.DefaultParameters
{
    /// <summary>
    /// The footer starts switched off until configured.
    /// </summary>
    public static class DefaultFooter
    {
        /// <summary>
        /// Default value for footer IsActive property
        /// </summary>
        public static bool IsActive
        {
            get { return false; }
        }
    }
}
