/*
 * Fills a store-wide product-mix units-per-thousand report for one requested period. After the
 * shared header values, the period is read from the product-mix root. Its beginning hour selects
 * day-partition segments in the hourly sales data, and their identifiers filter the store-total
 * sales that give the transaction count. That count and the period's beginning then drive the
 * per-product reduction. The view also carries the Pod and the offline and logged-in POS state
 * taken from the cash root.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Extension.Reports.USProductsReports.ViewModel.ProductMix
{
    public class ProductMixUPTByHourStoreWideViewModel :
        IViewModel
    {
        #region Model Properties
        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        public int NumberOfTCs { get; private set; }

        public IEnumerable<UnitsPerThousand> UnitsPerThousand { get; private set; }

        public UnitsPerThousandTotal UnitsPerThousandTotal { get; private set; }

        public PosOffline PosOffline { get; private set; }

        public PosLogged PosLogged { get; private set; }

        public TimePeriod Period { get; private set; }

        public Pod Pod { get; private set; }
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

            // Period must be set here, before the sales filtering and the units reduction, because
            // both read Period.Beginning.
            Period = mapper.ProductMixRoot()
                .Reduce<RequestTimeReduce>().Value;

            Pod = new Pod(
                mapper.CashRoot());

            var totalDU = new TotalTcReduce(
                mapper.CashRoot()
                .CashStatistics().SaleType().OperationKind()
                    .WhereIdIn(OperationKind.BreakFree_Pay, OperationKind.RedeemSlips_Pay)
                .CashTotals().Cash());

            var requestTimeReduce = new RequestTimeReduce(
                mapper.ProductMixRoot());

            // Segments are matched only on the hour of the requested beginning. The identifiers
            // reduced from them decide which store-total sales are counted below.
            var identificationReduce = new IdentificationReduce(
            mapper.HourlySalesRoot()
                .DayPartitioning().Segment().WhereBeginHourIn(requestTimeReduce.Value.Beginning.Hours));

            var sales = identificationReduce.Value;

            var reportSales = mapper.HourlySalesRoot()
                   .StoreTotal().Sales().FilterSalesById(sales).FilterWithoutCrewOrSale();

            // FilterWithoutCrewOrSale is applied after the identifier filter, so NumberOfTCs
            // counts only the matched sales that pass it. This plain integer, not a NumberOfTCs
            // object, is what the units reduction receives.
            NumberOfTCs = new TotalTcReduce(reportSales).Value;

            var productMixRoot = mapper.ProductMixRoot();
            var productInfos = productMixRoot
                .ProductInfo().Reduce<ProductInfoReduce>().Value;

            // FilterBySaleTime and the reduction both use the same Period.Beginning that chose the
            // hourly segments, then the result is sorted by ProductInfo.Id.
            UnitsPerThousand = productMixRoot
                .FamilyGroup().ExcludeGiftCoupon().Product().FilterBySaleTime(Period.Beginning).Reduce<UnitsPerThousandReduce>(productInfos, NumberOfTCs, Period.Beginning).Value
                .OrderBy(q => q.ProductInfo.Id);

            UnitsPerThousandTotal = new UnitsPerThousandTotal(UnitsPerThousand);

            PosOffline = new PosOffline(cashRootMap.Pos());
            PosLogged = new PosLogged(cashRootMap.Pos());
        }
    }
}
