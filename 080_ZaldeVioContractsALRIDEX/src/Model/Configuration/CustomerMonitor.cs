/*
 * Settings for the customer monitor: the header, order, subtotal, tax and total areas each pair a
 * Font with color strings, plus an Image string. Colors are plain strings, and their format is not
 * checked here.
 */
using System.Xml.Serialization;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    public class CustomerMonitor
    {
        public Font HeaderFont { get; set; }

        public string HeaderFontColor { get; set; }
        
        public string HeaderBackgroundColor { get; set; }

        public Font OrderFont { get; set; }

        public string OrderFontColor { get; set; }

        public string OrderBackgroundColor { get; set; }
        
        public string Image { get; set; }

        public Font SubTotalFont { get; set; }

        public string SubTotalFontColor { get; set; }

        public Font TaxFont { get; set; }

        public string TaxFontColor { get; set; }

        public Font TotalFont { get; set; }

        public string TotalFontColor { get; set; }

        /// <summary>
        /// Only the header, order and total areas have a background color; subtotal and tax have
        /// font colors only.
        /// </summary>
        public string TotalBackgroundColor { get; set; }
    }
}
