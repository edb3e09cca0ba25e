/*
 * Fills a product-mix-by-period view model from XML roots built over the compose context. Cash
 * data supplies the report configuration, the print date and the transaction-count totals. The
 * product-mix family-group tree is split into product and non-product branches. Those branches are
 * reduced into a summary and per-group rows, then filtered again by operation type name to build
 * the meal and other discount totals. Several steps read values that earlier steps in FillFrom
 * assign, so the order of the assignments matters.
 */
using System.Collections.Generic;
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
    /// The private-set properties are assigned only inside FillFrom, so they stay null until it has
    /// run.
    /// </summary>
    public class ProductMixByPeriodViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        public NumberOfTCs NumberOfTCs { get; private set; }

        public IEnumerable<FamilyGroup> Products { get; private set; }

        public IEnumerable<FamilyGroup> NonProducts { get; private set; }

        public ManagerMealTotalDiscount ManagerMealTotalDiscount { get; private set; }

        public EmployeeMealTotalDiscount EmployeeMealTotalDiscount { get; private set; }

        public OtherDiscounts OtherDiscounts { get; private set; }

        public TotalLessDiscounts TotalLessDiscounts { get; private set; }

        public Summary Summary { get; private set; }

        public IEnumerable<MissingDates> Pos { get; set; }

        public PosMissingDate MissingDates { get; protected set; }

        public void FillFrom(ComposeContext context)
        {
            // The cash, config and product-mix roots all come from this one mapper, so every
            // figure is read from the same context.
            IMapperFactory mapper = new XmlRootMapper(context);
            var cashRoot = mapper.CashRoot();

            ReportConfig = new ReportConfig(mapper.ConfigRoot(), cashRoot.Pos());
            PrintDate = new PrintDate(cashRoot);
            // Date and time format strings come from the common configuration, not from the report
            // data.
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);

            // This mapper is kept in a variable because it is filtered twice: here for
            // corrections, and later for OtherAmounts.
            var operationKindMapper = mapper.CashRoot().CashStatistics().SaleType().OperationKind();
            // Keeps only transaction-correction and correction cash totals whose net amount is
            // zero; NumberOfTCs receives these alongside the unfiltered cash totals.
            var totalTcReduceWithZero = operationKindMapper.WhereIdIn(OperationKind.TransactionCorrection, OperationKind.Correction).CashTotals().Cash().WhereNetAmountEqualsZero();

            var tcTotalsWithZero = new TotalTcReduce(totalTcReduceWithZero);
            var tcTotals = new TotalTcReduce(mapper.CashRoot().CashTotals().Cash());
            NumberOfTCs = new NumberOfTCs(tcTotals, tcTotalsWithZero);

            var productMixRoot = mapper.ProductMixRoot();
            // The reduced product info is computed once and passed to every reduction below, so
            // the summary and the group rows share one product lookup.
            var productInfos = productMixRoot.ProductInfo().Reduce<ProductInfoReduce>().Value;
            var tree = productMixRoot.FamilyGroup();
            // FilterProducts and FilterNonProducts split the same family-group tree, and each
            // branch is reduced on its own from here on.
            var products = tree.FilterProducts();
            var nonProducts = tree.FilterNonProducts();
            var summaryProducts = products.Product().Reduce<SummaryReduce>(productInfos).Value;
            var summaryNonProducts = nonProducts.Product().Reduce<SummaryReduce>(productInfos).Value;

            // Summary must be set before the group reductions, because they read
            // Summary.Total.Amount; moving this line below them would dereference a null Summary.
            Summary = new Summary(summaryProducts, summaryNonProducts);

            Products = products.Reduce<FamilyGroupReduce>(productInfos, Summary.Total.Amount).Value;
            NonProducts = nonProducts.Reduce<FamilyGroupReduce>(productInfos, Summary.Total.Amount).Value;

            var operationTypeProducts = products.Product().OperationType();
            var operationTypeNonProducts = nonProducts.Product().OperationType();

            // Product-side discounts are split by four operation type names: manager, crew,
            // discount and sale.
            var managerMealDiscountReduce = operationTypeProducts.WhereTypeNameIn(OperationTypes.MANAGER).ProductMix().Reduce<ProductMealDiscountReduce>();
            var crewMealDiscountReduce = operationTypeProducts.WhereTypeNameIn(OperationTypes.CREW).ProductMix().Reduce<ProductMealDiscountReduce>();
            var discountDiscountReduce = operationTypeProducts.WhereTypeNameIn(OperationTypes.DISCOUNT).ProductMix().Reduce<ProductMealDiscountReduce>();
            var saleDiscountReduce = operationTypeProducts.WhereTypeNameIn(OperationTypes.SALE).ProductMix().Reduce<ProductMealDiscountReduce>();

            // The non-product side uses only three names and has no sale reduction.
            var managerMealDiscountReduceOther = operationTypeNonProducts.WhereTypeNameIn(OperationTypes.MANAGER).ProductMix().Reduce<ProductMealDiscountReduce>();
            var crewMealDiscountReduceOther = operationTypeNonProducts.WhereTypeNameIn(OperationTypes.CREW).ProductMix().Reduce<ProductMealDiscountReduce>();
            var couponDiscountReduceOther = operationTypeNonProducts.WhereTypeNameIn(OperationTypes.DISCOUNT).ProductMix().Reduce<ProductMealDiscountReduce>();

            // OtherAmounts cash totals feed both CouponAmount and CrewAmount, and each of those
            // objects is passed to two of the discount totals below.
            var otherAmounts = operationKindMapper.WhereIdIn(OperationKind.OtherAmounts).CashTotals().Cash();
            var couponAmount = new CouponAmount(otherAmounts);
            var crewAmount = new CrewAmount(otherAmounts);

            // Manager meal totals pair the manager reductions with couponAmount, while employee
            // meal totals pair the crew reductions with crewAmount.
            ManagerMealTotalDiscount = new ManagerMealTotalDiscount(managerMealDiscountReduce, managerMealDiscountReduceOther, couponAmount);
            EmployeeMealTotalDiscount = new EmployeeMealTotalDiscount(crewMealDiscountReduce, crewMealDiscountReduceOther, crewAmount);
            OtherDiscounts = new OtherDiscounts(discountDiscountReduce, saleDiscountReduce, couponDiscountReduceOther, couponAmount, crewAmount);
            // Built last because it takes the group rows and all three discount objects assigned
            // just above.
            TotalLessDiscounts = new TotalLessDiscounts(Products, NonProducts, ManagerMealTotalDiscount, EmployeeMealTotalDiscount, OtherDiscounts);
            // Missing dates are read from the product-mix root's Pos, not from the cash root's.
            MissingDates = new PosMissingDate(productMixRoot.Pos());
        }
    }
}
