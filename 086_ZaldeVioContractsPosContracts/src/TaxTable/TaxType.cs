/*
 * Reads one tax type definition from XML: status code, id, optional description, rate, basis,
 * calculation type, rounding and precision. Parse checks the fields in that order and returns null
 * at the first one that is missing, empty or unparsable. Only TaxDescription may be absent. Any
 * exception raised along the way, such as one for an unknown enum name, is also turned into null.
 */
using System;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using System.Xml.Linq;
using System.Runtime.Serialization;
using System.Globalization;

namespace ZaldeVio.Contracts.PosContracts.TaxTable
{
    /// <summary>
    /// This class holds informations about a tax type
    /// </summary>
    [DataContract, Serializable]
    public class TaxType : TaxItem
    {
        [DataMember] public string TaxDescription;
        [DataMember] public double TaxRate = 0.0;
        [DataMember] public TaxBasis TaxBasis;
        [DataMember] public TaxCalcType TaxCalcType;
        [DataMember] public Rounding Rounding;
        /// <summary>
        /// Taken as written from the Precision element; this code applies no range to it.
        /// </summary>
        [DataMember] public int Precision = 0;        

        public static TaxType Parse(XElement taxTypeXml)
        {
            try
            {
                TaxType taxType = new TaxType();

                var statusCodeAttribute = taxTypeXml.Attribute("statusCode");
                if (statusCodeAttribute == null || string.IsNullOrEmpty(statusCodeAttribute.Value)) return null;
                // Case is ignored when matching the status code name. An unknown name throws, and
                // the catch turns that into null.
                object statusCode = Enum.Parse(typeof(ProductDbStatusCode), statusCodeAttribute.Value, true);
                if (statusCode == null) return null;
                taxType.StatusCode = (ProductDbStatusCode)statusCode;
                
                var taxIdElement = taxTypeXml.Element("TaxId");
                if (taxIdElement == null || string.IsNullOrEmpty(taxIdElement.Value)) return null;
                int id = 0;
                // The tax id must be a whole number. For example, "7" gives Id 7, while "7a"
                // rejects the entry.
                if (int.TryParse(taxIdElement.Value, out id) == false) return null;
                taxType.Id = id;

                var taxDescriptionElement = taxTypeXml.Element("TaxDescription");
                // This is the only optional field. A missing element leaves an empty string, and
                // an empty element also gives an empty string through Value.
                taxType.TaxDescription = taxDescriptionElement == null ? string.Empty : taxDescriptionElement.Value;

                var taxRateElement = taxTypeXml.Element("TaxRate");
                if (taxRateElement == null || string.IsNullOrEmpty(taxRateElement.Value)) return null;
                double taxRate = 0.0;
                // double.TryParse uses the invariant culture here. For example, "8.25" is
                // read the same way on a machine whose decimal separator is a comma.
                if (double.TryParse(taxRateElement.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out taxRate) == false) return null;
                taxType.TaxRate = taxRate;

                var taxBasisElement = taxTypeXml.Element("TaxBasis");
                if (taxBasisElement == null || string.IsNullOrEmpty(taxBasisElement.Value)) return null;
                // Underscores are removed before matching, so a value written with underscores
                // matches an enum member named without them, and case is ignored. TaxCalcType and
                // Rounding below are read the same way.
                object taxBasis = Enum.Parse(typeof(TaxBasis), taxBasisElement.Value.Replace("_", ""), true);
                if (taxBasis == null) return null;
                taxType.TaxBasis = (TaxBasis)taxBasis;

                var taxCalcTypeElement = taxTypeXml.Element("TaxCalcType");
                if (taxCalcTypeElement == null || string.IsNullOrEmpty(taxCalcTypeElement.Value)) return null;
                object taxCalcType = Enum.Parse(typeof(TaxCalcType), taxCalcTypeElement.Value.Replace("_", ""), true);
                if (taxCalcType == null) return null;
                taxType.TaxCalcType = (TaxCalcType)taxCalcType;

                var roundingElement = taxTypeXml.Element("Rounding");
                if (roundingElement == null || string.IsNullOrEmpty(roundingElement.Value)) return null;
                object rounding = Enum.Parse(typeof(Rounding), roundingElement.Value.Replace("_", ""), true);
                if (rounding == null) return null;
                taxType.Rounding = (Rounding)rounding;

                var precisionElement = taxTypeXml.Element("Precision");
                if (precisionElement == null || string.IsNullOrEmpty(precisionElement.Value)) return null;
                int precision = 0;
                // Parsed with the current culture's integer rules. For example, " 2 " gives 2, but
                // "2.0" rejects the entry.
                if (int.TryParse(precisionElement.Value, out precision) == false) return null;
                taxType.Precision = precision;

                return taxType;
            }
            catch(Exception)
            {
                return null;
            }
        }
    }
}
