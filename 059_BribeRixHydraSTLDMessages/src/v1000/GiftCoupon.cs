/*
 * Reads LegacyId and OperatorDefined as strings and Amount as a double; a missing Amount becomes
 * 0, while non-numeric Amount text throws during construction.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class GiftCoupon : IGiftCoupon
    {
        public GiftCoupon(XElement giftCouponXml)
        {
            legacyId = (string)giftCouponXml.Attribute("LegacyId");
            operatorDefined = (string)giftCouponXml.Attribute("OperatorDefined");
            amount = giftCouponXml.Attribute("Amount") != null ? (double)giftCouponXml.Attribute("Amount") : 0;
        }
        public string legacyId { get; set; }
        public string operatorDefined { get; set; }
        public double amount { get; set; }
    }
}
