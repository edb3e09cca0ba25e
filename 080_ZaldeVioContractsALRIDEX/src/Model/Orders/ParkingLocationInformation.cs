/*
 * Holds the footer parking-location text and time. Both are read from two attributes of whatever
 * element is passed to Parse.
 */
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class ParkingLocationInformation
    {
        private static readonly XName FooterALRIDEXParkingLocationText = "footerALRIDEXParkingLocationText";
        private static readonly XName FooterALRIDEXParkingLocationTime = "footerALRIDEXParkingLocationTime";

        public int ParkingLocationTime { get; set; }
        public string ParkingLocationText { get; set; }

        public void Parse(XElement parkingLocationInformationElement)
        {
            ParkingLocationText = parkingLocationInformationElement.GetAttribute(FooterALRIDEXParkingLocationText);
            // 0 is passed as the default for the time.
            ParkingLocationTime = parkingLocationInformationElement.GetAttribute(FooterALRIDEXParkingLocationTime, 0);
        }
    }
}
