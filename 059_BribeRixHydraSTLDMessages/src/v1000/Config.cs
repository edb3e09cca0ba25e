/*
 * Reads a configuration element's direct child elements into flat properties, turning numeric ones
 * into ints and keeping the rest as strings. Each value comes from the first child with the exact,
 * case-sensitive name; deeper descendants are ignored.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Config : IConfig
    {
        public Config(XElement config)
        {
            // Integer settings fall back to 0 when their child element is absent, so an absent
            // element and an explicit 0 read the same; a present element whose text is not an
            // integer makes the cast throw FormatException, and the constructor fails.
            acceptNegativeQty = config.Element("AcceptNegativeQty") != null ? (int)config.Element("AcceptNegativeQty") : 0;
            acceptZeroPricePMix = config.Element("AcceptZeroPricePMix") != null ? (int)config.Element("AcceptZeroPricePMix") : 0;
            menuPriceBasis = config.Element("MenuPriceBasis") != null ? (int)config.Element("MenuPriceBasis") : 0;
            // String settings, the breakfast times included, are kept unparsed and become null
            // when the element is absent.
            weekDayBreakfastStartTime = (string)config.Element("WeekDayBreakfastStartTime");
            weekDayBreakfastStopTime = (string)config.Element("WeekDayBreakfastStopTime");
            weekEndBreakfastStartTime = (string)config.Element("WeekEndBreakfastStartTime");
            weekEndBreakfastStopTime = (string)config.Element("WeekEndBreakfastStopTime");
            decimalPlaces = config.Element("DecimalPlaces") != null ? (int)config.Element("DecimalPlaces") : 0;
            checkRefund = config.Element("CheckRefund") != null ? (int)config.Element("CheckRefund") : 0;
            grandTotalFlag = (string)config.Element("GrandTotalFlag");
            storeId = (string)config.Element("StoreId");
            storeName = (string)config.Element("StoreName");
            floatPriceTenderId = (string)config.Element("FloatPriceTenderId");
        }
        public int acceptNegativeQty { get; set; }
        public int acceptZeroPricePMix { get; set; }
        public int menuPriceBasis { get; set; }
        public string weekDayBreakfastStartTime { get; set; }
        public string weekDayBreakfastStopTime { get; set; }
        public string weekEndBreakfastStartTime { get; set; }
        public string weekEndBreakfastStopTime { get; set; }
        public int decimalPlaces { get; set; }
        public int checkRefund { get; set; }
        public string grandTotalFlag { get; set; }
        public string storeId { get; set; }
        public string storeName { get; set; }
        public string floatPriceTenderId { get; set; }
    }
}
