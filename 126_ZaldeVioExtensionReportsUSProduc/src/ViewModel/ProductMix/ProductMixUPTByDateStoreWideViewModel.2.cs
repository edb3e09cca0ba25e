/*
 * Fills a store-wide units-per-thousand product-mix view model for a date report from XML roots
 * built over the compose context. The cash root supplies configuration, print date, Pod and the
 * offline and logged POS data. Transaction counts are reduced from cash totals, and their quantity
 * is passed into the per-product units-per-thousand reduction. The sorted rows of that reduction
 * also feed the total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix;

namespace ZaldeVio.Extension.Reports.USProductsReports.ViewModel.ProductMix
{
    public class ProductMixUPTByDateStoreWideViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        public NumberOfTCs NumberOfTCs { get; private set; }

        public IEnumerable<UnitsPerThousand> UnitsPerThousand { get; private set; }

        public UnitsPerThousandTotal UnitsPerThousandTotal { get; private set; }

        public PosOffline PosOffline { get; private set; }

        public PosLogged PosLogged { get; private set; }

        public Pod Pod { get; private set; }

        public void FillFrom(ComposeContext context)
        {
            IMapperFactory mapper = new XmlRootMapper(context);
            var cashRoot = mapper.CashRoot();

            ReportConfig = new ReportConfig(mapper.ConfigRoot(), cashRoot.Pos());
            PrintDate = new PrintDate(cashRoot);
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
            Pod = new Pod(mapper.CashRoot());

            // Cash totals for the transaction-correction and other-amount operation kinds are
            // reduced with TotalTcReduce and passed to NumberOfTCs as the second argument, next to
            // the total over all cash.
            var totalTcReduce = mapper.CashRoot().CashStatistics().SaleType().OperationKind()
                .WhereIdIn(OperationKind.TransactionCorrection, OperationKind.OtherAmounts).CashTotals()
                .Cash().Reduce<TotalTcReduce>();
            var totalTcAll = mapper.CashRoot().CashTotals().Cash().Reduce<TotalTcReduce>();

            NumberOfTCs = new NumberOfTCs(totalTcAll, totalTcReduce);

            var productMixRoot = mapper.ProductMixRoot();
            var productInfos = productMixRoot.ProductInfo().Reduce<ProductInfoReduce>().Value;
            // Gift-coupon family groups are excluded before their products are taken, so those
            // products get no units-per-thousand row.
            var products = productMixRoot.FamilyGroup().ExcludeGiftCoupon().Product();

            // NumberOfTCs must already be set, since its Quantity is an input here. OrderBy is
            // deferred, so the rows are sorted by product info id each time the sequence is
            // enumerated.
            UnitsPerThousand = products.Reduce<UnitsPerThousandReduce>(productInfos, NumberOfTCs.Quantity, TimeSpan.Zero).Value.OrderBy(x=>x.ProductInfo.Id);
            // The total is built from the same ordered sequence that UnitsPerThousand exposes.
            UnitsPerThousandTotal = new UnitsPerThousandTotal(UnitsPerThousand);

            // Both the offline and the logged POS data are read from cashRoot.Pos().
            PosOffline = new PosOffline(cashRoot.Pos());
            PosLogged = new PosLogged(cashRoot.Pos());
        }
    }
}
