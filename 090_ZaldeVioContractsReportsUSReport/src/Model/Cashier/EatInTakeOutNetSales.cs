using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    /// <summary>
    /// Eat-in or take-out net sales with one tax line per configured tax: the sales tax of that id
    /// less its refunded tax.
    /// </summary>
    public class EatInTakeOutNetSales
    {
        public int Quantity { get; }

        public decimal NetAmount { get; }

        public decimal TaxAmount { get; }

        public IEnumerable<Tax> Taxes { get; }

        public EatInTakeOutNetSales(NetSales netSales, IEnumerable<TaxType> taxTypes, ITaxes taxes, ITaxesRefunds taxesRefunds)
        {
            Quantity = netSales.Quantity;
            NetAmount = netSales.NetAmount;
            TaxAmount = netSales.TaxAmount;
            Taxes = taxTypes.Select(t => new Tax(t.Id,
                taxes.Taxes.Where(c => c.Id == t.Id).Sum(c => c.Amount) - taxesRefunds.Taxes.Where(c => c.Id == t.Id).Sum(c => c.Amount),
                t.Rate)).ToList();
        }
    }
}
