namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    /// <summary>
    /// Serial settings for the bump bar; null numeric values mean the setting was not given.
    /// </summary>
    public class BumpBarChromeExtensionInfo
    {
        public int? Databits { get; set; }
        
        public int? Stopbits { get; set; }

        public int? Bitrate { get; set; }

        /// <summary>
        /// Gets or sets the serial port for communication with the bumpbar
        /// </summary>
        public string Portname { get; set; }

        public string Parity { get; set; }
    }
}
