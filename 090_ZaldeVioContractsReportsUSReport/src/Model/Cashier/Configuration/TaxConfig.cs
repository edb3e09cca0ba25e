/*
 * Builds an ordered tax list from a CommonConfig. The ids in the tax chain are flattened into a
 * TaxChain, and each configured tax type takes its order from that chain. The list is then sorted
 * by order and padded with zero taxes to at least four entries.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Configurations;
    using ZaldeVio.Framework.Configuration;

    public static class TaxConfig
    {
        private const int MinTaxCount = 4;

        public static IEnumerable<TaxType> GetTaxesList(this CommonConfig config)
        {
            var chainIds = config.TaxTable.TaxChain
                .SelectMany(c => c.TaxTypeId)
                .Select(c => c.TaxId.Value)
                .ToArray();

            var taxChain = new TaxChain(chainIds);

            var taxes = config.TaxTable.TaxType
                .Select(c =>
                {
                    var tax = new TaxType(c.TaxId.Value, c.TaxRate.Value);
                    tax.SetOrder(taxChain);
                    return tax;
                })
                .OrderBy(c => c.Order)
                .ToList();

            // Example: two configured taxes give missing = 2, so two TaxType(0, 0M) entries are
            // added; five give Max(-1, 0) = 0, so nothing is added or removed. The padding is
            // appended after sorting, so it stays at the end.
            var missing = Math.Max(MinTaxCount - taxes.Count, 0);
            for (var i = 0; i < missing; i++)
            {
                taxes.Add(new TaxType(0, 0M));
            }

            return taxes;
        }
    }
}
