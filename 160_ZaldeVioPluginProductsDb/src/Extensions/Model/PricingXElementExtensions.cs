/*
 * Turns the Pricing elements nested under PriceTag elements into ProductDbPriceItem values.
 * Attribute text is matched case-insensitively against fixed tables. A missing, blank or unknown
 * value falls back to PriceCode.Other, TaxTypeRule.Flat or TaxCode.Never, and a missing or
 * unparseable price becomes zero. The tax code is read before the entry because a Never code
 * forces the entry to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.ProductsDb;

namespace ZaldeVio.Plugin.ProductsDb.Extensions.Model
{
    static class PricingXElementExtensions
    {
        private static readonly StringComparer IgnoreCase = StringComparer.InvariantCultureIgnoreCase;

        /// <summary>
        /// Because of the ignore-case comparer, "eatin" and "EATIN" both map to PriceCode.EatIn.
        /// </summary>
        private static readonly Dictionary<string, PriceCode> PriceCodeLookup = new Dictionary<string, PriceCode>(IgnoreCase)
        {
            ["EatIn"] = PriceCode.EatIn,
            ["TakeOut"] = PriceCode.TakeOut,
            ["Other"] = PriceCode.Other
        };

        private static readonly Dictionary<string, TaxTypeRule> TaxTypeRuleLookup = new Dictionary<string, TaxTypeRule>(IgnoreCase)
        {
            ["Flat"] = TaxTypeRule.Flat,
            ["Excise"] = TaxTypeRule.Excise,
            ["Gst"] = TaxTypeRule.Gst,
            ["Pst"] = TaxTypeRule.Pst,
            ["Vat"] = TaxTypeRule.Vat,
            ["Break_Table"] = TaxTypeRule.BreakTable,
            ["Fiscal_Printer"] = TaxTypeRule.FiscalPrinter,
            ["Tax_Chain"] = TaxTypeRule.TaxChain,
        };

        private static readonly Dictionary<string, TaxCode> TaxCodeLookup = new Dictionary<string, TaxCode>(IgnoreCase)
        {
            ["Never"] = TaxCode.Never,
            ["Optional"] = TaxCode.Optional,
            ["Always"] = TaxCode.Always,
        };

        /// <summary>
        /// A null element makes the whole chain null, which NullAsEmpty turns into an empty
        /// sequence. The Select is deferred, so parsing happens only when the caller enumerates.
        /// </summary>
        public static IEnumerable<ProductDbPriceItem> ToPrices(this XElement element) =>
            (element?.Elements("PriceTag").Elements("Pricing")).NullAsEmpty().Select(ToPrice);

        private static ProductDbPriceItem ToPrice(this XElement element)
        {
            // The Tax child may be missing. Every tax helper starts with a null-conditional
            // access, so a null tax yields Never, Flat and an entry of 0.
            var tax = element.Element("Tax");
            var taxCode = tax.GetTaxCode();

            return new ProductDbPriceItem
            {
                Price = element.Element("Price").GetDecimalValueOrDefault(decimal.Zero),
                Entry = tax.GetEntry(taxCode),
                TaxCode = taxCode,
                PriceCode = element.GetPriceCode(),
                TaxTypeRule = tax.GetTaxTypeRule(),
            };
        }

        private static PriceCode GetPriceCode(this XElement element)
        {
            var value = element.Attribute("priceCode")?.Value;

            if (string.IsNullOrWhiteSpace(value))
            {
                return PriceCode.Other;
            }

            return PriceCodeLookup.TryGetValue(value, out var item) ? item : PriceCode.Other;
        }

        private static TaxTypeRule GetTaxTypeRule(this XElement element)
        {
            var value = element?.Attribute("rule")?.Value;

            if (string.IsNullOrWhiteSpace(value))
            {
                return TaxTypeRule.Flat;
            }

            return TaxTypeRuleLookup.TryGetValue(value, out var item) ? item : TaxTypeRule.Flat;
        }

        private static TaxCode GetTaxCode(this XElement element)
        {
            var value = element?.Attribute("taxCode")?.Value;

            if (string.IsNullOrWhiteSpace(value))
            {
                return TaxCode.Never;
            }

            return TaxCodeLookup.TryGetValue(value, out var item) ? item : TaxCode.Never;
        }

        /// <summary>
        /// For example, taxCode="always" with entry="2" gives 2, while a missing taxCode gives
        /// Never and 0 even when entry="3" is present.
        /// </summary>
        private static int GetEntry(this XElement element, TaxCode taxCode)
            => taxCode == TaxCode.Never
                ? 0
                : (element?.Attribute("entry")).GetIntegerValueOrDefault(0);
    }
}
