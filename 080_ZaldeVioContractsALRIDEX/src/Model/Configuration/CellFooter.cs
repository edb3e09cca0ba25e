namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    /// <summary>
    /// Footer colors and images; the two thresholds pick which timer background color applies.
    /// </summary>
    public class CellFooter
    {
        #region Properties

        /// <summary>
        /// Gets or sets the background color
        /// </summary>
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the font color
        /// </summary>
        public string FontColor { get; set; }

        /// <summary>
        /// Gets or sets runner complete image URI
        /// </summary>
        public string RunnerCompleteImage { get; set; }

        /// <summary>
        /// Gets or sets recall order image URI
        /// </summary>
        public string RecallOrderImage { get; set; }

        /// <summary>
        /// Gets or sets the order initiated image URI
        /// </summary>
        public string OrderInitiatedImage { get; set; }

        /// <summary>
        /// Gets or sets the background color useb by first threshold
        /// </summary>
        public string FirstThresholdBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the background color used by second treshold
        /// </summary>
        public string SecondThresholdBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the timer first threshold
        /// </summary>
        public int FirstThreshold { get; set; }

        /// <summary>
        /// Gets or sets the timer second threshdold
        /// </summary>
        public int SecondThreshold { get; set; }
        
        /// <summary>
        /// Gets or sets the recall background color
        /// </summary>
        public string RecallBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the delivery early image URI
        /// </summary>
        public string DeliveryEarlyImage { get; set; }

        /// <summary>
        /// Gets or sets the URI of the image to show on lanrarel held cells
        /// </summary>
        public string LanrarelHeldCellImage { get; set; }

        /// <summary>
        /// Gets or sets the URI of the image to show on lanrarel ready cells
        /// </summary>
        public string LanrarelReadyCellImage { get; set; }

        #endregion
    }
}
