/*
 * Declares XML-serializable classes for store and POS receipt settings and for meal-voucher VAT
 * settings, and maps point-of-delivery type names to numeric codes. Because the lists carry
 * XmlElement, their items appear as repeated elements directly under the parent, without a
 * wrapping list element.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace dorlaVia
{
    #region ReceiptPaper Class Definations
    [Serializable]
    [XmlRoot]
    public class Info
    {
        [XmlElement("StoreInfo")]
        public List<StoreInfo> StoreInfo { get; set; }
        [XmlElement("PosInfo")]
        public List<PosInfo> PosInfo { get; set; }
    }

    [Serializable]
    public class StoreInfo
    {
        public string StoreIdNumber { get; set; }
        [XmlElement("ReceiptHeaderLines")]
        public List<ReceiptHeaderLines> ReceiptHeaderLines { get; set; }
        [XmlElement("ReceiptFooterLines")]
        public List<ReceiptFooterLines> ReceiptFooterLines { get; set; }
    }

    [Serializable]
    public class PosInfo
    {
        public string PosNumber { get; set; }
        public string PodType { get; set; }
    }

    [Serializable]
    public class ReceiptHeaderLines
    {
        [XmlElement("Line")]
        public List<Line> Line { get; set; }
    }
    [Serializable]
    public class ReceiptFooterLines
    {
        [XmlElement("Line")]
        public List<Line> Line { get; set; }
    }
    [Serializable]
    public class Line
    {
        public int Index { get; set; }
        public string Text { get; set; }
    }
    #endregion

    [Serializable]
    [XmlRoot]
    public class GeneralSettings
    {
        [XmlElement("MealVoucherVatInfo")]
        public List<MealVoucherVatInfo> MealVoucherVatInfo { get; set; }
    }

    [Serializable]
    public class MealVoucherVatInfo
    {
        public string DepartmentFlag { get; set; }
        public string Vat { get; set; }
    }

    /// <summary>
    /// Holds the two MealVoucherVatInfo settings as ints instead of strings.
    /// </summary>
    public struct GeneralSettingsStruct
    {
        public int DepartmentFlag { get; set; }
        public int Vat { get; set; }
    }

    public class PodType
    {
        /// <summary>
        /// Matches are exact and case-sensitive, so unknown or differently cased names return "0".
        /// Front-counter names return "1", except for POS number "41", which gets "10"; CSO returns
        /// whatever Definitions.KIOSK_POD_NUMBER holds.
        /// </summary>
        internal static string getPodNumber(string podType, string posNumber)
        {
            switch (podType)
            {
                case "FRONTCOUNTER":
                case "FRONT COUNTER":
                case "FRONT_COUNTER":
                    if (posNumber == "41")
                    {
                        return "10";
                    }

                    return "1";
                case "DRIVETHRU":
                case "DRIVE THRU":
                case "DRIVE THROUGH":
                case "DRIVE_THRU":
                    return "2";
                case "DELIVERY":
                case "DLV":
                    return "8";
                case "COLDKIOSK":
                    return "10";
                case "GALVEREL":
                    return "20";
                case "CSO":
                    return Definitions.KIOSK_POD_NUMBER;
                default:
                    return "0";
            }
        }
    }
}
