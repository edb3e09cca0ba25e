/*
 * Extension that restricts a sales chain to the given ids. The ids are stored by reference as
 * passed, not copied.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    using System.Collections.Generic;

    public static class SalesByIdFilterExtension
    {
        public static ISalesMap FilterSalesById(this ISalesMap mapper, IEnumerable<int> ids)
        {
            return new SalesByIdFilter(mapper, ids);
        }
    }
}
