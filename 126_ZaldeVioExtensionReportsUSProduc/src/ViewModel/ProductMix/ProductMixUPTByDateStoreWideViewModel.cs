/*
 * Builds a store-wide UPT by-date product mix report model from one ComposeContext in a single
 * FillFrom pass. The pass reads configuration, print date, POS state and transaction counts from
 * the cash root. It then reduces the product-mix root into summary totals, family groups and
 * discount totals. Intermediate maps are shared between steps, and later steps read properties set
 * by earlier ones, so Summary precedes Products and NonProducts, and TotalLessDiscounts comes
 * last.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix;

namespace ZaldeVio.Extension.Reports.USProductsReports.ViewModel.ProductMix
{
    /// <summary>
    /// Properties have private setters, so only code in this class assigns them; any not yet set by
    /// FillFrom hold their type defaults.
    /// </summary>
    public class ProductMixUPTByDateStoreWideViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }
        public ReportConfig ReportConfig { get; private set; }
        public ApplicationVersion Version { get; private set; }
        public PrintDate PrintDate { get; private set; }
        public Pod Pod { get; private set; }
        public PosOffline PosOffline { get; private set; }
        public PosLogged PosLogged { get; private set; }
        public NumberOfTCs NumberOfTCs { get; private set; }
        /// <summary>
        /// Family groups chosen by FilterProducts, each reduced with the shared chart info and the
        /// Summary grand total amount.
        /// </summary>
        public IEnumerable<FamilyGroup> Products { get; private set; }
        public IEnumerable<FamilyGroup> NonProducts { get; private set; }
        public ManagerMealTotalDiscount ManagerMealTotalDiscount { get; private set; }
        public EmployeeMealTotalDiscount EmployeeMealTotalDiscount { get; private set; }
        public OtherDiscounts OtherDiscounts { get; private set; }
        public TotalLessDiscounts TotalLessDiscounts { get; private set; }
        /// <summary>
        /// Holds the product and non-product summaries together; its Total.Amount feeds both
        /// family-group reductions.
        /// </summary>
        public Summary Summary { get; private set; }

        public void FillFrom(ComposeContext context)
        {
            var rootMapper = new XmlRootMapper(context);
            var cashRoot = rootMapper.CashRoot();

            ReportConfig = new ReportConfig(rootMapper.ConfigRoot(), cashRoot.Pos());
            PrintDate = new PrintDate(cashRoot);
            // Reads CommomConfig.DateFormat and TimeFormat through .Value, so the context must
            // carry both settings before FillFrom is called.
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value,
                context.CommomConfig.TimeFormat.Value);
            Pod = new Pod(rootMapper.CashRoot());
            PosOffline = new PosOffline(cashRoot.Pos());
            PosLogged = new PosLogged(cashRoot.Pos());
            var operationKindMap = cashRoot.CashStatistics()
                .SaleType()
                .OperationKind();

            // Keeps only the cash-in and cash-out operation kinds, then narrows their cash totals
            // to entries whose net amount equals zero.
            var nonZeroNumberOfTransactionsMap = operationKindMap
                .WhereIdIn(OperationKind.CashIn, OperationKind.CashOut)
                .CashTotals()
                .Cash()
                .WhereNetAmountEqualsZero();

            // All cash totals, with no operation-kind filter, give the first TotalTcReduce; the
            // zero-net cash-in/out selection gives the second.
            var numberOfTransactionsMap = cashRoot.CashTotals().Cash();
            NumberOfTCs = new NumberOfTCs(new TotalTcReduce(numberOfTransactionsMap), new TotalTcReduce(nonZeroNumberOfTransactionsMap));

            // chartInfo is reduced once and passed to every summary and family-group reduction, so
            // they all use the same product info.
            var productMixMap = rootMapper.ProductMixRoot();
            var chartInfo = productMixMap.ProductInfo().Reduce<ProductInfoReduce>().Value;
            var summaryMap = productMixMap.FamilyGroup();
            var productsMap = summaryMap.FilterProducts();
            var nonProductsMap = summaryMap.FilterNonProducts();
            var productsSummary = productsMap.Product().Reduce<SummaryReduce>(chartInfo).Value;
            var nonProductsSummary = nonProductsMap.Product().Reduce<SummaryReduce>(chartInfo).Value;
            // Must stay above the next two lines, because they read Summary.Total.Amount and would
            // otherwise get an unassigned Summary.
            Summary = new Summary(productsSummary, nonProductsSummary);

            Products = productsMap.Reduce<FamilyGroupReduce>(chartInfo, Summary.Total.Amount).Value;
            NonProducts = nonProductsMap.Reduce<FamilyGroupReduce>(chartInfo, Summary.Total.Amount).Value;

            // Each chain restarts from productsMap.Product() and keeps one operation type:
            // manager, crew, discount, then sale; non-products get no sale map.
            var managerProductMap = productsMap.Product().OperationType().WhereTypeNameIn(OperationTypes.MANAGER);
            var crewProductMap = productsMap.Product().OperationType().WhereTypeNameIn(OperationTypes.CREW);
            var discountProductMap = productsMap.Product().OperationType().WhereTypeNameIn(OperationTypes.DISCOUNT);
            var saleProductMap = productsMap.Product().OperationType().WhereTypeNameIn(OperationTypes.SALE);

            var managerNonProductMap = nonProductsMap.Product().OperationType().WhereTypeNameIn(OperationTypes.MANAGER);
            var crewNonProductMap = nonProductsMap.Product().OperationType().WhereTypeNameIn(OperationTypes.CREW);
            var discountNonProductMap = nonProductsMap.Product().OperationType().WhereTypeNameIn(OperationTypes.DISCOUNT);

            // couponAmount and crewAmount are both built from this one Discount-kind cash
            // selection.
            var kindOfDiscounts = operationKindMap.WhereIdIn(OperationKind.Discount).CashTotals().Cash();
            var couponAmount = new CouponAmount(kindOfDiscounts);
            var crewAmount = new CrewAmount(kindOfDiscounts);

            // Each meal total pairs its product and non-product reductions with one cash amount:
            // coupon for manager meals, crew for employee meals.
            ManagerMealTotalDiscount = new ManagerMealTotalDiscount(managerProductMap.ProductMix().Reduce<ProductMealDiscountReduce>(),
                managerNonProductMap.ProductMix().Reduce<ProductMealDiscountReduce>(), couponAmount);
            EmployeeMealTotalDiscount = new EmployeeMealTotalDiscount(crewProductMap.ProductMix().Reduce<ProductMealDiscountReduce>(),
                crewNonProductMap.ProductMix().Reduce<ProductMealDiscountReduce>(), crewAmount);
            OtherDiscounts = new OtherDiscounts(discountProductMap.ProductMix().Reduce<ProductMealDiscountReduce>(),
                saleProductMap.ProductMix().Reduce<ProductMealDiscountReduce>(),
                discountNonProductMap.ProductMix().Reduce<ProductMealDiscountReduce>(),
                couponAmount,
                crewAmount);

            // Assigned last because it reads Products, NonProducts and the three discount results
            // set above.
            TotalLessDiscounts = new TotalLessDiscounts(Products, NonProducts,
                ManagerMealTotalDiscount,
                EmployeeMealTotalDiscount,
                OtherDiscounts);
        }
    }
}
