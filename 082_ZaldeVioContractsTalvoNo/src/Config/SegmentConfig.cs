namespace ZaldeVio.Contracts.TalvoNo.Config
{
    /// <summary>
    /// Config for cot segments
    /// </summary>
    public class SegmentConfig
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the cells.
        /// </summary>
        /// <value>
        /// The cells.
        /// </value>
        public string Cells { get; set; }
    }
}
