/*
 * Fills a product-mix units-per-thousand report for a date. Header values come from the config and
 * cash roots, two transaction totals are reduced from the cash totals, and each product is then
 * reduced against the resulting quantity. FillFrom must run before the properties are read. Its
 * steps depend on order: NumberOfTCs feeds the units reduction, and the units sequence feeds the
 * total.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Extension.Reports.USProductsReports.ViewModel.ProductMix
{
    public class ProductMixUPTByDateViewModel :
        IViewModel
    {
        #region Model Properties
        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        public NumberOfTCs NumberOfTCs { get; private set; }

        public IEnumerable<UnitsPerThousand> UnitsPerThousand { get; private set; }

        public UnitsPerThousandTotal UnitsPerThousandTotal { get; private set; }
        #endregion

        public void FillFrom(ComposeContext context)
        {
            var mapper = new XmlRootMapper(context);
            var cashRootMap = mapper.CashRoot();

            ReportConfig = new ReportConfig(
                mapper.ConfigRoot(), 
                cashRootMap.Pos());
            PrintDate = new PrintDate(
                cashRootMap);
            DateTimeFormats = new DateTimeFormats(
                context.CommomConfig.DateFormat.Value, 
                context.CommomConfig.TimeFormat.Value);

            // Cash statistics are narrowed to the BreakFree_Pay and RedeemSlips_Pay operation
            // kinds before totalling, so this total covers only those kinds; totalDU below totals
            // the whole cash root with no such filter.
            var totalDV = mapper.CashRoot()
                .CashStatistics().SaleType().OperationKind()
                    .WhereIdIn(OperationKind.BreakFree_Pay, OperationKind.RedeemSlips_Pay)
                .CashTotals().Cash().Reduce<TotalTcReduce>();
            var totalDU = mapper.CashRoot()
                .CashTotals().Cash().Reduce<TotalTcReduce>();

            // Built before the units reduction because NumberOfTCs.Quantity is passed into it.
            NumberOfTCs = new NumberOfTCs(totalDU, totalDV);

            var productMixRoot = mapper.ProductMixRoot();
            var productInfos = productMixRoot
                .ProductInfo().Reduce<ProductInfoReduce>().Value;

            // Gift-coupon products are dropped by ExcludeGiftCoupon before reduction. OrderBy is
            // deferred, so the sort by ProductInfo.Id runs again each time this sequence is
            // enumerated, including inside UnitsPerThousandTotal.
            UnitsPerThousand = productMixRoot
                .FamilyGroup().ExcludeGiftCoupon().Product().Reduce<UnitsPerThousandReduce>(productInfos, NumberOfTCs.Quantity)
                .Value.OrderBy(q => q.ProductInfo.Id);

            UnitsPerThousandTotal = new UnitsPerThousandTotal(UnitsPerThousand);
        }
    }
}
