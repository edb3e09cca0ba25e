/*
 * Reads one foreign-currency element's attributes into typed properties: the legacy id,
 * orientation and rounding as strings, the exchange rate as a double and the precision as an int.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class ForeignCurrency : IForeignCurrency
    {
        public ForeignCurrency(XElement foreignCurrencyXml)
        {
            legacyId = (string)foreignCurrencyXml.Attribute("LegacyId");
            // A missing ExchangeRate yields 0 rather than null, so consumers cannot tell it apart
            // from a rate written as 0; malformed text throws FormatException.
            exchangeRate = foreignCurrencyXml.Attribute("ExchangeRate") != null ? (double)foreignCurrencyXml.Attribute("ExchangeRate") : 0;
            orientation = (string)foreignCurrencyXml.Attribute("Orientation");
            precision = foreignCurrencyXml.Attribute("Precision") != null ? (int)foreignCurrencyXml.Attribute("Precision") : 0 ;
            rounding = (string)foreignCurrencyXml.Attribute("Rounding");
        }
        public string legacyId { get; set; }
        public double exchangeRate { get; set; }
        public string orientation { get; set; }
        public int precision { get; set; }
        public string rounding { get; set; }
    }
}
