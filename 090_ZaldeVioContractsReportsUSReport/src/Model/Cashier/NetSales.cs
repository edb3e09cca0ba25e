/*
 * Reduces cash statistics for the sale types chosen by the caller into quantity, net amount and
 * tax amount. OfTypes receives the params array, and EatInTakeOutReduce produces one result whose
 * three fields are copied into read-only properties.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class NetSales {
        public int Quantity {
            get;
        }

        public decimal NetAmount {
            get;
        }

        public decimal TaxAmount {
            get;
        }

        /// <summary>
        /// With no sale types given, salesType is an empty array, not null, and how OfTypes handles
        /// an empty array decides the result.
        /// </summary>
        public NetSales (ICashStatisticsSource mapper, params SaleType[] salesType) {
            var eatInTakeOut = mapper.CashStatistics ().SaleType ().OfTypes (salesType).CashTotals ()
                .Cash ().Reduce<EatInTakeOutReduce> ().Value;
            Quantity = eatInTakeOut.Quantity;
            NetAmount = eatInTakeOut.NetAmount;
            TaxAmount = eatInTakeOut.TaxAmount;
        }
    }
}
