namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// EventArgs carrying a message returned by the EFT.
    /// </summary>
    public class EFTMessageEventArgs : KioskEventArgs
    {
        /// <summary>
        /// Gets or sets the type of the Media Code, such as IN for initialization or AC for Activate
        /// Will be null if an EFT is currently running or not running w/ no error.
        /// </summary>
        public string EFTMediaCode { get; set; }

        /// <summary>
        /// Gets or sets the message returned by the EFT
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// Gets or sets the analytics event data, if any. 
        /// </summary>
        public AnalyticsEventArgs AnalyticsInfo { get; set; }
    }
}
