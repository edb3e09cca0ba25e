/*
 * Fills the properties of a product-mix-by-date report from a ComposeContext. FillFrom wraps the
 * context in an XmlRootMapper and reads its cash and product-mix roots. Cash totals give the
 * transaction counts. Family groups are split into products and non-products, summarized, and then
 * reduced again against the summary total. Per-type operation filters feed the manager, employee
 * and other discount sections, and TotalLessDiscounts is built last from those results. All
 * setters are private, so the properties stay null until FillFrom has run.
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
    public class ProductMixByDateViewModel : IViewModel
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

        /// <summary>
        /// Later steps read values set by earlier ones: Summary must exist before Products and
        /// NonProducts, and the three discount properties before TotalLessDiscounts.
        /// </summary>
        public void FillFrom(ComposeContext context)
        {
            var moduleLib = new XmlRootMapper(context);
            var cashRoot = moduleLib.CashRoot();

            ReportConfig = new ReportConfig(
                moduleLib.ConfigRoot(),
                cashRoot.Pos());

            PrintDate = new PrintDate(cashRoot);

            DateTimeFormats = new DateTimeFormats(
                context.CommomConfig.DateFormat.Value,
                context.CommomConfig.TimeFormat.Value);

            // This operation-kind map is reused twice: for the discount/void transaction totals
            // and for the coupon totals.
            var operationKinds = cashRoot.CashStatistics()
                .SaleType()
                .OperationKind();

            // Only DISCOUNT or VOID operations whose cash net amount equals zero are kept here.
            var discountMap = operationKinds
                .WhereIdIn(OperationKind.DISCOUNT, OperationKind.VOID)
                .CashTotals()
                .Cash()
                .WhereNetAmountEqualsZero();

            // These totals are passed to NumberOfTCs as its second argument, next to the
            // unfiltered sale totals.
            var discountTotals = new TotalTcReduce(discountMap);

            // Unlike the discount map, this takes every cash total under the cash root, with no
            // operation-kind filter.
            var saleMap = cashRoot
                .CashTotals()
                .Cash();

            var saleTotals = new TotalTcReduce(saleMap);

            NumberOfTCs = new NumberOfTCs(saleTotals, discountTotals);

            var productMix = moduleLib.ProductMixRoot();

            // Product info is reduced once here and then passed to every Summary and FamilyGroup
            // reduction below.
            var productInfos = productMix.ProductInfo().Reduce<ProductInfoReduce>().Value;

            var productMixPos = productMix.Pos();
            var productMixFamilyGroup = productMixPos.FamilyGroup();

            var tipoProducts = productMixFamilyGroup.FilterProducts();
            var tipoNonProducts = productMixFamilyGroup.FilterNonProducts();

            // Products and non-products are summarized separately, and Summary combines the two
            // results.
            var productSummary = tipoProducts.Product().Reduce<SummaryReduce>(productInfos).Value;
            var nonProductSummary = tipoNonProducts.Product().Reduce<SummaryReduce>(productInfos).Value;

            Summary = new Summary(productSummary, nonProductSummary);

            // Summary.Total.Amount is passed into each family-group reduction, so Summary has to
            // be built before this line.
            Products = tipoProducts.Reduce<FamilyGroupReduce>(productInfos, Summary.Total.Amount).Value;
            NonProducts = tipoNonProducts.Reduce<FamilyGroupReduce>(productInfos, Summary.Total.Amount).Value;

            // Each list of operation types is split by type name into the product-mix discount
            // reductions that follow.
            var productOperationTypes = tipoProducts.Product().OperationType();
            var nonProductOperationTypes = tipoNonProducts.Product().OperationType();

            //Products
            var managerProdmix = productOperationTypes.WhereTypeNameIn(OperationTypes.MANAGER).ProductMix().Reduce<ProductMealDiscountReduce>();

            var crewProdmix = productOperationTypes
                .WhereTypeNameIn(OperationTypes.CREW)
                .ProductMix()
                .Reduce<ProductMealDiscountReduce>();

            var discountProdmix = productOperationTypes
                .WhereTypeNameIn(OperationTypes.DISCOUNT)
                .ProductMix()
                .Reduce<ProductMealDiscountReduce>();

            // A SALE-type reduction is made only for products, and it is used only by
            // OtherDiscounts.
            var saleProdmix = productOperationTypes
                .WhereTypeNameIn(OperationTypes.SALE)
                .ProductMix()
                .Reduce<ProductMealDiscountReduce>();

            //Non Products
            var managerNonProdmix = nonProductOperationTypes
                .WhereTypeNameIn(OperationTypes.MANAGER)
                .ProductMix()
                .Reduce<ProductMealDiscountReduce>();

            var crewNonProdmix = nonProductOperationTypes
                .WhereTypeNameIn(OperationTypes.CREW)
                .ProductMix()
                .Reduce<ProductMealDiscountReduce>();

            var discountNonProdmix = nonProductOperationTypes
                .WhereTypeNameIn(OperationTypes.DISCOUNT)
                .ProductMix()
                .Reduce<ProductMealDiscountReduce>();
            
            // Only COUPON operation kinds are kept in this map.
            var operationKindMap = operationKinds
                .WhereIdIn(OperationKind.COUPON)
                .CashTotals()
                .Cash();

            // Both amounts come from the same coupon map. couponAmount goes to the manager and
            // other-discount sections, and crewAmount goes to the employee and other-discount
            // sections.
            var couponAmount = new CouponAmount(operationKindMap);
            var crewAmount   = new CrewAmount(operationKindMap);

            ManagerMealTotalDiscount = new ManagerMealTotalDiscount(managerProdmix, managerNonProdmix, couponAmount);
            EmployeeMealTotalDiscount = new EmployeeMealTotalDiscount(crewProdmix, crewNonProdmix, crewAmount);
            OtherDiscounts = new OtherDiscounts(discountProdmix, saleProdmix, discountNonProdmix, couponAmount, crewAmount);
            // This reads properties assigned just above, so it must remain the final assignment.
            TotalLessDiscounts = new TotalLessDiscounts(
                Products,
                NonProducts,
                ManagerMealTotalDiscount,
                EmployeeMealTotalDiscount,
                OtherDiscounts);            
        }
    }
}
