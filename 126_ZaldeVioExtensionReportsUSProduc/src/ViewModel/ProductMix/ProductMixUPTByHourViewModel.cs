/*
 * Fills a product-mix units-per-thousand report for one requested period using the hourly sales
 * data. The period read from the product-mix root selects day-partition segments by beginning
 * hour. Their identifiers narrow the store-total sales to a transaction count. That count,
 * together with Period.Beginning, drives the per-product reduction, which is sorted by product id
 * and summed into UnitsPerThousandTotal.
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
    public class ProductMixUPTByHourViewModel :
        IViewModel
    {
        #region Model Properties
        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        public int NumberOfTCs { get; private set; }

        public IEnumerable<UnitsPerThousand> UnitsPerThousand { get; private set; }

        public UnitsPerThousandTotal UnitsPerThousandTotal { get; private set; }

        public TimePeriod Period { get; private set; }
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

            // Read first because the segment filter and the units reduction below both need
            // Period.Beginning.
            Period = mapper.ProductMixRoot()
               .Reduce<RequestTimeReduce>().Value;

            var identificationReduce = mapper.HourlySalesRoot()
                .DayPartitioning().Segment().WhereBeginHourIn(Period.Beginning.Hours)
                .Reduce<IdentificationReduce>().Value;

            // Sales are narrowed first by the segment identifiers and then by
            // FilterWithoutCrewOrSale. The reduced count is kept as a plain int and passed to the
            // units reduction.
            NumberOfTCs = mapper.HourlySalesRoot()
                .StoreTotal().Sales().FilterSalesById(identificationReduce).FilterWithoutCrewOrSale()
                .Reduce<TotalTcReduce>().Value;


            var productMixRoot = mapper.ProductMixRoot();
            var productInfos = productMixRoot
                .ProductInfo().Reduce<ProductInfoReduce>().Value;

            UnitsPerThousand = productMixRoot
                .FamilyGroup().ExcludeGiftCoupon().Product().FilterBySaleTime(Period.Beginning)
                .Reduce<UnitsPerThousandReduce>(productInfos, NumberOfTCs, Period.Beginning).Value
                .OrderBy(q => q.ProductInfo.Id);

            // Receives the same sorted, deferred sequence as UnitsPerThousand, so the total is
            // built from exactly the products the report lists.
            UnitsPerThousandTotal = new UnitsPerThousandTotal(UnitsPerThousand);
        }
    }
}
