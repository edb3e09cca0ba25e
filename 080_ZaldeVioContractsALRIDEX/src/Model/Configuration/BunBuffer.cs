namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    /// <summary>
    /// Colors and fonts for the bun buffer screen, kept apart from the order cell settings.
    /// </summary>
    public class BunBuffer
    {
        #region Header

        /// <summary>
        /// Gets or sets the header background color
        /// </summary>
        public string HeaderBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the header font color
        /// </summary>
        public string HeaderFontColor { get; set; }

        /// <summary>
        /// Gets or sets the header font
        /// </summary>
        public Font HeaderFont { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets the background color
        /// </summary>
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the selector background color
        /// </summary>
        public string SelectorBackgroundColor { get; set; }

        /// <summary>
        /// gets or sets the waste background color
        /// </summary>
        public string WasteBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the item font
        /// </summary>
        public Font ItemFont { get; set; }
        
        /// <summary>
        /// Gets or sets the item font color
        /// </summary>
        public string ItemFontColor { get; set; }

    }
}
