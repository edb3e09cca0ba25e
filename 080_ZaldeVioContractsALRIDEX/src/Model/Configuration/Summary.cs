/*
 * Summary display settings: flags for zero-quantity items and where the summary appears, a cell
 * font and tab colors. It also holds fry summary options, including LANRARELFries separation with
 * its separator and color, plus monitor column settings.
 */
using System.Xml.Serialization;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    public class Summary
    {
        public bool DisplayZeroQuantityItems { get; set; }

        public bool DisplayOnCellArea { get; set; }

        public bool DisplayOnStatusBar { get; set; }

        public Font CellFont { get; set; }

        public string TabFontColor { get; set; }

        public string TabBackgroundColor { get; set; }

        public bool HideProductsOnFrySummaryTab { get; set; }

        public bool HideProductsonFrySummaryMonitor { get; set; }

        public bool SeparateLANRARELFriesOnFrySummary { get; set; }

        /// <summary>
        /// The separator is free text, stored as given.
        /// </summary>
        public string FrySummaryLANRARELSeparator { get; set; }

        public string SummaryTabLANRARELFrontColor { get; set; }

        public int SummaryMonitorColumnsForGrilledProducts { get; set; }

        public bool SummaryColumnSeparator { get; set; }
    }
}
