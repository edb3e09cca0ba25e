/*
 * Builds one tender definition from the direct children of a tender element. Scalar children
 * become ints, doubles or strings, and each optional sub-element, such as TenderFlags,
 * TenderChange or ForeignCurrency, is handed to its own class, whose constructor reads that
 * element's attributes or children. Only the first child with a given name is used, so repeated
 * sub-elements are ignored.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TenderType : ITenderType
    {
        public TenderType(XElement tenderTypeXml)
        {
            // Numeric children default to 0 when absent, so a missing TenderId and a TenderId of 0
            // look alike; a child whose text is not a number throws FormatException, and no tender
            // object is produced.
            tenderId = tenderTypeXml.Element("TenderId") != null ? (int)tenderTypeXml.Element("TenderId") : 0;
            tenderFiscalIndex = tenderTypeXml.Element("TenderFiscalIndex") != null ? (int)tenderTypeXml.Element("TenderFiscalIndex") : 0;
            tenderName = (string)tenderTypeXml.Element("TenderName");
            tenderCategory = (string)tenderTypeXml.Element("TenderCategory");
            taxOption = (string)tenderTypeXml.Element("TaxOption");
            defaultSkimLimit = tenderTypeXml.Element("DefaultSkimLimit") != null ? (double)tenderTypeXml.Element("DefaultSkimLimit") : 0;
            defaultHaloLimit = tenderTypeXml.Element("DefaultHaloLimit") != null ? (double)tenderTypeXml.Element("DefaultHaloLimit") : 0;
            subtotalOption = (string)tenderTypeXml.Element("SubtotalOption");
            currencyDecimals = tenderTypeXml.Element("CurrencyDecimals") != null ? (int)tenderTypeXml.Element("CurrencyDecimals") : 0;
            // Each sub-object is null when its element is missing, so callers must null-check
            // tenderFlags, tenderChange and the payment-kind properties before use; when the
            // element is present but has none of the expected attributes, it still yields an
            // object whose fields are null or 0.
            tenderFlags = tenderTypeXml.Element("TenderFlags") != null ? new TenderFlags(tenderTypeXml.Element("TenderFlags")) : null;
            tenderChange = tenderTypeXml.Element("TenderChange") != null ? new TenderChange(tenderTypeXml.Element("TenderChange")) : null;
            creditSales = tenderTypeXml.Element("CreditSales") != null ? new CreditSales(tenderTypeXml.Element("CreditSales")) : null;
            electronicPayment = tenderTypeXml.Element("ElectronicPayment") != null ? new ElectronicPayment(tenderTypeXml.Element("ElectronicPayment")) : null;
            otherPayment = tenderTypeXml.Element("OtherPayment") != null ? new OtherPayment(tenderTypeXml.Element("OtherPayment")) : null;
            giftCoupon = tenderTypeXml.Element("GiftCoupon") != null ? new GiftCoupon(tenderTypeXml.Element("GiftCoupon")) : null;
            bOG = tenderTypeXml.Element("BOG") != null ? new BOG(tenderTypeXml.Element("BOG")) : null;
            foreignCurrency = tenderTypeXml.Element("ForeignCurrency") != null ? new ForeignCurrency(tenderTypeXml.Element("ForeignCurrency")) : null;
        }
        public int tenderId { get; set; }
        public int tenderFiscalIndex { get; set; }
        public string tenderName { get; set; }
        public string tenderCategory { get; set; }
        public string taxOption { get; set; }
        public double defaultSkimLimit { get; set; }
        public double defaultHaloLimit { get; set; }
        public string subtotalOption { get; set; }
        public int currencyDecimals { get; set; }
        public ITenderFlags tenderFlags { get; set; }
        public ITenderChange tenderChange { get; set; }
        public ICreditSales creditSales { get; set; }
        public IElectronicPayment electronicPayment { get; set; }
        public IOtherPayment otherPayment { get; set; }
        public IGiftCoupon giftCoupon { get; set; }
        public IBOG bOG { get; set; }
        public IForeignCurrency foreignCurrency { get; set; }
    }
}
