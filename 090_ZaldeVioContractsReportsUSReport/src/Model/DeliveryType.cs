/*
 * Returns delivery codes only for billable delivery sales whose customer nickname is UberEats,
 * reading both flags from the first view element's custom info and the codes from its attributes;
 * anything else yields null.
 */
using System.Linq;
using System.Xml.XPath;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class DeliveryType
    {
        public string LongCode { get; }
        public string ShortCode { get; }
        /// <summary>
        /// The short code comes first: short "AB" and long "1234" give "AB1234".
        /// </summary>
        public string UberEatsOrderKey => ShortCode + LongCode;

        private DeliveryType(string longCode, string shortCode)
        {
            LongCode = longCode;
            ShortCode = shortCode;
        }

        public static DeliveryType GetDelivery(IViewRootMap mapper)
        {
            var root = mapper.GetElements().First();
            var isDeliveryBillableSale = root.XPathSelectElement("CustomInfo/Info[@name='deliveryBillableSale']")?.Attribute("value");
            // The flag must equal "true" exactly; a missing Info element or a value of "True" both
            // return null.
            if (isDeliveryBillableSale == null || !"true".Equals(isDeliveryBillableSale.Value))
                return null;

            var nickname = root.XPathSelectElement("CustomInfo/Info[@name='customerNickname']")?.Attribute("value")?.Value;
            // The nickname check is also case-sensitive, so "ubereats" yields null.
            if (nickname == null || !"UberEats".Equals(nickname))
                return null;
            
            return mapper.GetElements()
                .Select(c => new DeliveryType(c.GetAttribute("longCode"), c.GetAttribute("shortCode")))
                .FirstOrDefault();
        }
    }
}
