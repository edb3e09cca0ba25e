using System.Collections.Generic;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    /// <summary>
    /// Colors for order cells, plus a lookup of image URIs keyed by ppg.
    /// </summary>
    public class CellContent
    {
        /// <summary>
        /// Keys are compared case-sensitively, unlike the grill lookups, so "A" and "a" are
        /// different entries.
        /// </summary>
        private readonly Dictionary<string, string> _ppgImages;

        public CellContent()
        {
            _ppgImages = new Dictionary<string, string>();
        }
        /// <summary>
        /// Gets or sets the background color
        /// </summary>
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the font color
        /// </summary>
        public string FontColor { get; set; }

        /// <summary>
        /// Gets or sets the recall background color
        /// </summary>
        public string RecallBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the held background color
        /// </summary>
        public string HeldBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the inserted background color
        /// </summary>
        public string InsertedBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the RunBox focus border color
        /// </summary>
        public string RunnerBoxFocusBorderColor { get; set; }

        /// <summary>
        /// Get or sets the voided background color
        /// </summary>
        public string VoidedBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the backcolor skip Car
        /// </summary>
        public string BackColorSkipCar { get; set; }

        /// <summary>
        /// Gets or sets the swap background color
        /// </summary>
        public string SwapBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the select order (EMSJF-470 navigation with the keyboard)
        /// </summary>
        public string SelectorBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the maximum pending Orders for a multicells
        /// </summary>
        public int MaxPendingOrdersMultiCells { get; set; }

        /// <summary>
        /// Gets or sets the separation line background color
        /// </summary>
        public string SeparationLineBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the separation line background color on multi-order
        /// </summary>
        public string MultiOrderSeparationLineBackgroundColor { get; set; }

        /// <summary>
        /// Indicate if the multi-order have to be grouped
        /// </summary>
        public bool GroupMultiOrder { get; set; }

        /// <summary>
        /// Gets or sets the held orders indication background picture font color
        /// </summary>
        public string HeldOrdersBackgroundPictureFontColor { get; set; }

        /// <summary>
        /// Add a ppg image
        /// </summary>
        /// <param name="ppg">PPG</param>
        /// <param name="image">Image URI</param>
        public void AddPpgImage(string ppg, string image)
        {
            // A second add for the same ppg replaces the earlier image instead of throwing, so the
            // last value wins.
            if (_ppgImages.ContainsKey(ppg))
            {
                _ppgImages[ppg] = image;
            }
            else
            {
                _ppgImages.Add(ppg, image);
            }
        }

        /// <summary>
        /// Returns the ppg image depending of the ppg and the add ppg medium level
        /// </summary>
        /// <param name="ppg">PPG</param>
        /// <returns>Image URI</returns>
        public string GetPpgImage(string ppg)
        {
            // An unknown ppg returns an empty string rather than null, so callers need no null
            // check; a null ppg throws.
            return _ppgImages.ContainsKey(ppg) ? _ppgImages[ppg] : "";
        }
    }
}
