/*
 * Extension predicates on Product. Most are single property checks. HasValidTaxAndPrice also
 * requires a salable, available product whose prices pass HasValidTaxes against the supplied tax
 * items.
 */
using System.Linq;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Contracts.PosContracts.TaxTable;

namespace ZaldeVio.Plugin.ProductsDb.Extensions.Model
{
    internal static class ProductExtensions
    {
        /// <summary>
        /// Both parts must hold, so a customer choice on a product that is not Active counts as
        /// absent.
        /// </summary>
        public static bool ContainsCustomerChoice(
            this Product product) =>
            product.CustomerChoice != null &&
            product.StatusCode == ProductDbStatusCode.Active;

        public static bool IsSmartRouting(this Product product) =>
            product.SmartRoutingList != null;

        public static bool IsTriggerDisplayOnOrb(this Product product) =>
            product.ProductionData.TriggerDisplayOnOrb;

        /// <summary>
        /// The checks short-circuit, so taxes are only examined for salable products whose status
        /// is not NotAvailable.
        /// </summary>
        public static bool HasValidTaxAndPrice(
            this Product product,
            System.Collections.Generic.IEnumerable<TaxItem> taxItems) =>
            product.Salable &&
            product.StatusCode != ProductDbStatusCode.NotAvailable &&
            HasValidTaxes(product, taxItems);

        private static bool HasValidTaxes(
            this Product product,
            System.Collections.Generic.IEnumerable<TaxItem> taxItems)
        {
            // Prices with the NoPriceDefaultSalesItem code are ignored by every later check.
            var prices =
                product.Prices
                    .Where(price => price.PriceCode != PriceCode.NoPriceDefaultSalesItem)
                    .ToArray();

            if (prices.Length == 0)
            {
                return false;
            }

            // One zero price among the remaining prices is enough to reject the product.
            if (prices.Any(price => price.Price == 0m))
            {
                return false;
            }

            var productTaxes =
                prices
                    .Where(price => price.TaxCode != TaxCode.NonTaxable)
                    .ToArray();

            // When every remaining price is NonTaxable there is nothing to match, so the product
            // passes.
            if (productTaxes.Length == 0)
            {
                return true;
            }

            var productTaxIds =
                productTaxes
                    .Select(price => price.Entry);

            var availableTaxIds =
                taxItems
                    .Select(taxItem => taxItem.Id);

            // Passes only if each Entry of a taxable price is among the tax item Ids. For example,
            // entries {1,3} against ids {1,2} leave 3, so the result is false.
            return !productTaxIds
                .Except(availableTaxIds)
                .Any();
        }
    }
}
