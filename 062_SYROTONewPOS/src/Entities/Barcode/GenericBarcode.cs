namespace SYROTO.NewPOS.Entities.Barcode
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using SYROTO.Common.Extensions;
    using SYROTO.Common.Logging;

    /// <summary>
    /// GenericBarcode.cs handles events sent from the NCR POS 
    /// when the barcode scanner reads a barcode. (A006)
    /// </summary>
    /// 
    /// <example>
    /// <Macro code="SPL-1-1-6" name="MACRO_NCR_SWPALMFRA" text="RST_SWPALMFRA_BANNER_PULL_UP">
    /// <GenericBarcode barcode="A006" origin=""  isMoaOrder="false" orderInProgress="false" types="RFMCOUPON" missingScreenParameter="false"/>
    /// <ActionLink linkAction="PUSH" parameter1="SWPALMFRA_BANNER_PULL_UP" parameter2="DefaultSequence"/>
    /// </Macro>
    /// 
    /// <Macro code="SPL-1-1-3" name="MACRO_NCR_SWPALMFRA" text="RST_SWPALMFRA_BANNER_PULL_UP">
    /// <GenericBarcode barcode="A006" isMoaOrder="false" orderInProgress="false" types="OFFER|RFMCOUPON|PROMOTIONCOUPON" />
    /// <ActionLink linkAction="PUSH" parameter1="SWPALMFRA_BANNER_PULL_UP" parameter2="1"/>
    /// </Macro>
    /// </example>
    public class GenericBarcode
    {
        /// <summary>
        /// Barcode that has been scanned.
        /// </summary>
        public string barcode { get; set; }

        /// <summary>
        /// Type of barcode devide that the barcode was read from.
        /// aka HAND HELD COMBO WAND REMOTE
        /// </summary>
        public string origin { get; set; }

        /// <summary>
        /// If true, the barcode merely contains an order id to an outstanding order
        /// </summary>
        public bool isMoaOrder { get; set; }

        /// <summary>
        /// If true, the barcode was scanned while an order was in progress.
        /// </summary>
        public bool orderInProgress { get; set; }

        /// <summary>
        /// Lists any possible barcode types that could've been scanned(e.g.: MOBILE, OFFER, RFMCOUPON)
        /// </summary>
        public List<string> barcodeType { get; set; }

        /// <summary>
        /// Type of barcode scanned
        /// </summary>
        public string currentBarcodeType { get; set; }

        /// <summary>
        /// If true, no screen parameter was given, requiring use of the default value.
        /// </summary>
        public bool missingScreenParameter { get; set; }

        /// <summary>
        /// Reads the barcode message attributes. Missing attributes keep their defaults (null or
        /// false). Only the exact text "true", in any case, counts as true.
        /// </summary>
        public GenericBarcode(XElement barcodeElement)
        {
            try
            {
                XAttribute att = barcodeElement.Attribute("barcode");
                if (att != null)
                {
                    this.barcode = att.Value;
                }

                att = barcodeElement.Attribute("origin");
                if (att != null)
                {
                    this.origin = att.Value;
                }

                att = barcodeElement.Attribute("isMoaOrder");
                if (att != null)
                {
                    this.isMoaOrder = att.Value.ToLower().Equals("true") ? true : false;
                }

                att = barcodeElement.Attribute("orderInProgress");
                if (att != null)
                {
                    this.orderInProgress = att.Value.ToLower().Equals("true") ? true : false;
                }

                XAttribute digitalExperience = barcodeElement.Attribute("types");

                if (digitalExperience != null)
                {
                    // Types are separated by '|' and are case-sensitive. Unknown types are logged
                    // and dropped. barcodeType stays null when there is no "types" attribute.
                    string[] digiti = digitalExperience.Value.Split('|');
                    this.barcodeType = new List<string>();

                    (digiti).ForEach(itType =>
                    {
                        if (itType.Equals("MOBILE") || itType.Equals("OFFER") || itType.Equals("RFMCOUPON") || itType.Equals("PROMOTIONCOUPON") || itType.Equals("MONOPOLY"))
                        {
                            this.barcodeType.Add(itType);
                        }
                        else
                        {
                            LogHelper.Log.ErrorFormat("Unknown barcode type: {0}", itType);
                        }
                    });
                }

                att = barcodeElement.Attribute("missingScreenParameter");
                if (att != null)
                {
                    this.missingScreenParameter = att.Value.ToLower().Equals("true") ? true : false;
                }
            }
            catch (Exception e)
            {
                LogHelper.Log.ErrorFormat("Exception parsing a generic barcode selection message: {0}", e.ToString());
            }
        }
    }
}
