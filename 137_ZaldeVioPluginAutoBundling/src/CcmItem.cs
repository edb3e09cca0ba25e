/*
 * Wraps one SaleItem with a priority, a quantity and used and mandatory flags, as a plain holder
 * without logic.
 */
using System.Diagnostics.CodeAnalysis;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.ProductsDb;

namespace ZaldeVio.Plugin.AutoBundling
{
    [ExcludeFromCodeCoverage]
    internal class CcmItem
    {
        public SaleItem CcmSaleItem { get; set; }
        public int Priority { get; set; }
        public int Quantity { get; set; }

        public bool AlreadyUsed { get; set; }

        public bool IsMandatory { get; set; }
    }
}
