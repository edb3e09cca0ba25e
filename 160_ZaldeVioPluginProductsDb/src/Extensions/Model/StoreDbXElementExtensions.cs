using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Contracts.PosContracts.TaxTable;
using ZaldeVio.Plugin.ProductsDb.Extensions;
using ZaldeVio.Plugin.ProductsDb.Globalization;

namespace ZaldeVio.Plugin.ProductsDb.Extensions.Model
{
    /// <summary>
    /// Contains helper extensions that covert an <see cref="XElement" /> tha represents
    /// the <c>storedb.xml</c> document to strongly typed model values.
    /// </summary>
    static class StoreDbXElementExtensions
    {
        private static readonly StringComparer IgnoreCase = StringComparer.InvariantCultureIgnoreCase;

        /// <summary>
        /// All lookups compare without regard to case, so "net_amount" and "NET_AMOUNT" both match.
        /// </summary>
        private static readonly Dictionary<string, TaxBasis> TaxBasisLookup = new Dictionary<string, TaxBasis>(IgnoreCase)
        {
            ["NET_AMOUNT"] = TaxBasis.NetAmount,
            ["GROSS_AMOUNT"] = TaxBasis.GrossAmount,
        };

        private static readonly Dictionary<string, TaxCalcType> TaxCalcTypeLookup = new Dictionary<string, TaxCalcType>(IgnoreCase)
        {
            ["IN_HUNDRED"] = TaxCalcType.InHundred,
            ["FROM_HUNDRED"] = TaxCalcType.FromHundred,
        };

        private static readonly Dictionary<string, Rounding> RoundingLookup = new Dictionary<string, Rounding>(IgnoreCase)
        {
            ["ROUND_UP"] = Rounding.RoundUp,
            ["ROUND_DOWN"] = Rounding.RoundDown,
            ["ROUND_FLOOR"] = Rounding.RoundFloor,
            ["ROUND_CEILING"] = Rounding.RoundCeiling,
            ["ROUND_HALF_UP"] = Rounding.RoundHalfUp,
            ["ROUND_HALF_DOWN"] = Rounding.RoundHalfDown,
            ["ROUND_HALF_EVEN"] = Rounding.RoundHalfEven,
        };

        private static readonly Dictionary<string, TaxChainRule> TaxChainRuleLookup = new Dictionary<string, TaxChainRule>(IgnoreCase)
        {
            ["PARALLEL"] = TaxChainRule.Parallel,
            ["SEQUENTIAL"] = TaxChainRule.Sequential,
            ["MPG5_CAPPING"] = TaxChainRule.MPG5Capping,
        };

        /// <summary>
        /// Extracts the values of the <c>/StoreDb/StoreProfile/Localization/Variant</c>,
        /// <c>/StoreDb/StoreProfile/Localization/Language</c> and
        /// <c>/StoreDb/StoreProfile/Localization/CountryId</c> elements and composes them into <see cref="Locale"/> instance.
        /// </summary>
        /// <param name="element">The <see cref="XElement"/> that represents the whole <c>storedb.xml</c>.</param>
        /// <returns>The <see cref="Locale"/> instance that was found using the specified rules is returned.</returns>
        public static Locale GetLocale(this XElement element)
        {
            var localization = element.Element("StoreProfile")?.Element("Localization");

            // The "localization" value is null if the element couldn't have been found
            if (localization == null)
            {
                // A missing StoreProfile or Localization element yields the default Locale rather
                // than one built from null parts.
                return default;
            }

            // Sometimes the locale elements are missing
            var variant = localization.Element("Variant")?.Value;
            var language = localization.Element("Language")?.Value;
            var countryId = localization.Element("CountryId")?.Value;

            return new Locale(language, countryId, variant);
        }

        /// <summary>
        /// Extracts the value of the <c>/StoreDb/StoreDBSeqNumber</c> element.
        /// </summary>
        /// <param name="element">The <see cref="XElement"/> that represents the whole <c>storedb.xml</c>.</param>
        /// <returns>The value of the <c>/StoreDb/StoreDBSeqNumber</c>, if the element could have been found; otherwise
        /// <c>null</c>.</returns>
        public static string GetSeqNumber(this XElement element) => element.Element("StoreDBSeqNumber")?.Value;

        /// <summary>
        /// Extracts all <see cref="TaxItem"/> instances that are specified under the
        /// <c>/StoreDb/TaxTable</c> element.
        /// </summary>
        /// <param name="element">The <see cref="XElement"/> that represents the whole <c>storedb.xml</c>.</param>
        /// <returns>The enumerable of <see cref="TaxItem"/> instances that were specified using the rule specified above is returned.</returns>
        public static IEnumerable<TaxItem> GetTaxItems(this XElement element)
        {
            var taxTable = element.Element("TaxTable");

            if (taxTable == null)
            {
                return Enumerable.Empty<TaxItem>();
            }

            // Invalid entries are produced as default by the converters and dropped by the final
            // Where, so a bad record is skipped silently rather than failing the whole table.
            var taxTypes = taxTable
                .Elements("TaxType")
                .Select(ToTaxType)
                .Cast<TaxItem>();

            var taxChains = taxTable
                .Elements("TaxChain")
                .Select(ToTaxChain);

            // Types come before chains in the result, each group in document order. The sequence
            // is lazy, so the XML is read again on every enumeration.
            return taxTypes.Concat(taxChains).Where(item => item != default);
        }

        /// <summary>
        /// Converts the specified <see cref="XElement"/> that represents the <c>/StoreDb/TaxTable/TaxType</c> element
        /// to a <see cref="TaxType" /> value.
        /// </summary>
        /// <param name="element">The <see cref="XElement" /> that represents the <c>/StoreDb/TaxTable/TaxType</c> elements.</param>
        /// <returns>The converted <see cref="TaxType" /> value is returned.</returns>
        private static TaxType ToTaxType(this XElement element)
        {
            // Id, rate, precision, status, rounding and calculation type are all required; a
            // missing or unparseable one rejects the whole tax type.
            var taxId = element.Element("TaxId")?.Value.ToNullableInteger();

            if (!taxId.HasValue)
            {
                return default;
            }

            var taxRate = element.Element("TaxRate")?.Value.ToNullableDouble();

            if (!taxRate.HasValue)
            {
                return default;
            }

            var precision = element.Element("Precision")?.Value.ToNullableInteger();

            if (!precision.HasValue)
            {
                return default;
            }

            var statusCode = element.Attribute("statusCode")?.Value.ToNullableStatusCode();

            if (!statusCode.HasValue)
            {
                return default;
            }

            var rounding = element.GetNullableRounding();

            if (!rounding.HasValue)
            {
                return default;
            }

            var taxCalcType = element.GetNullableTaxCalcType();

            if (!taxCalcType.HasValue)
            {
                return default;
            }

            // TaxBasis is optional: a missing or unknown value falls back to the enum's default
            // rather than rejecting the record.
            return new TaxType
            {
                Id = taxId.Value,
                TaxRate = taxRate.Value,
                TaxBasis = element.GetNullableTaxBasis() ?? default,
                Rounding = rounding.Value,
                Precision = precision.Value,
                StatusCode = statusCode.Value,
                TaxCalcType = taxCalcType.Value,
                TaxDescription = element.Element("TaxDescription")?.Value ?? string.Empty
            };
        }

        /// <summary>
        /// Converts the specified <see cref="XElement"/> that represents the <c>/StoreDb/TaxTable/TaxChain</c> element
        /// to a <see cref="TaxChain" /> value.
        /// </summary>
        /// <param name="element">The <see cref="XElement" /> that represents the <c>/StoreDb/TaxTable/TaxChain</c> elements.</param>
        /// <returns>The converted <see cref="TaxChain" /> value is returned.</returns>
        private static TaxChain ToTaxChain(this XElement element)
        {
            var taxChainId = element.Element("TaxChainId")?.Value.ToNullableInteger();

            if (!taxChainId.HasValue)
            {
                return default;
            }

            var statusCode = element.Attribute("statusCode")?.Value.ToNullableStatusCode();

            if (!statusCode.HasValue)
            {
                return default;
            }

            // The referenced type id is read from the taxId attribute of the TaxTypeId element,
            // not from its text.
            var taxTypeId = element.Element("TaxTypeId")?.Attribute("taxId")?.Value.ToNullableInteger();

            if (!taxTypeId.HasValue)
            {
                return default;
            }

            return new TaxChain
            {
                Id = taxChainId.Value,
                TypeId = taxTypeId.Value,
                StatusCode = statusCode.Value,
                TaxChainRule = element.GetNullableTaxChainRule() ?? TaxChainRule.Parallel
            };
        }

        /// <summary>
        /// Extracts the value of the <c>/StoreDb/TaxTable/TaxType/TaxBasis</c> element and converts
        /// it to the <see cref="TaxBasis" /> enumeration value.
        /// </summary>
        /// <param name="element">The <see cref="XElement"/> that represents the <c>/StoreDb/TaxTable/TaxType</c> element.</param>
        /// <returns>If the <c>/StoreDb/TaxTable/TaxType/TaxBasis</c> element is not empty, the <see cref="TaxBasis" />
        /// representation is returned; otherwise <c>null</c> is returned.</returns>
        private static TaxBasis? GetNullableTaxBasis(this XElement element)
        {
            var value = element.Element("TaxBasis")?.Value;

            // The check for null is needed because TryGetValue throws on a null key; an empty
            // string is looked up and fails normally.
            if (value == default)
            {
                return null;
            }

            return TaxBasisLookup.TryGetValue(value, out var item) ? item : (TaxBasis?)null;
        }

        /// <summary>
        /// Extracts the value of the <c>/StoreDb/TaxTable/TaxType/TaxCalcType</c> element and converts
        /// it to the <see cref="TaxCalcType" /> enumeration value.
        /// </summary>
        /// <param name="element">The <see cref="XElement"/> that represents the <c>/StoreDb/TaxTable/TaxType</c> element.</param>
        /// <returns>If the <c>/StoreDb/TaxTable/TaxType/TaxCalcType</c> element is not empty, the <see cref="TaxCalcType" />
        /// representation is returned; otherwise <c>null</c> is returned.</returns>
        private static TaxCalcType? GetNullableTaxCalcType(this XElement element)
        {
            var value = element.Element("TaxCalcType")?.Value;

            if (value == default)
            {
                return null;
            }

            return TaxCalcTypeLookup.TryGetValue(value, out var item) ? item : (TaxCalcType?)null;
        }

        /// <summary>
        /// Extracts the value of the <c>/StoreDb/TaxTable/TaxType/Rounding</c> element and converts
        /// it to the <see cref="Rounding" /> enumeration value.
        /// </summary>
        /// <param name="element">The <see cref="XElement"/> that represents the <c>/StoreDb/TaxTable/TaxType</c> element.</param>
        /// <returns>If the <c>/StoreDb/TaxTable/TaxType/Rounding</c> element is not empty, the <see cref="Rounding" />
        /// representation is returned; otherwise <c>null</c> is returned.</returns>
        private static Rounding? GetNullableRounding(this XElement element)
        {
            var value = element.Element("Rounding")?.Value;

            if (value == default)
            {
                return null;
            }

            return RoundingLookup.TryGetValue(value, out var item) ? item : (Rounding?)null;
        }

        /// <summary>
        /// Extracts the value of the <c>/StoreDb/TaxTable/TaxChain/Rule</c> element and converts
        /// it to the <see cref="TaxChainRule" /> enumeration value.
        /// </summary>
        /// <param name="element">The <see cref="XElement"/> that represents the <c>/StoreDb/TaxTable/TaxChain</c> element.</param>
        /// <returns>If the <c>/StoreDb/TaxTable/TaxChain/Rule</c> element is not empty, the <see cref="TaxChainRule" />
        /// representation is returned; otherwise <c>null</c> is returned.</returns>
        private static TaxChainRule? GetNullableTaxChainRule(this XElement element)
        {
            var value = element.Element("Rule")?.Value;

            if (value == default)
            {
                return null;
            }

            return TaxChainRuleLookup.TryGetValue(value, out var item) ? item : (TaxChainRule?)null;
        }
    }
}
