/*
 * Builds the store-wide product mix report model from the cash and product mix data that a compose
 * context exposes through one XML root mapper. FillFrom reads the cash side for configuration,
 * print date, pod, transaction counts and POS state. It then splits the product mix family groups
 * into products and non-products and reduces each side into a summary and per-group rows. Meal and
 * discount totals come from operations filtered by type name, combined with coupon-kind cash
 * totals. The order of steps matters, because later objects are built from values set earlier in
 * the same call.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix;
using System.Collections.Generic;

namespace ZaldeVio.Extension.Reports.USProductsReports.ViewModel.ProductMix
{
    public class ProductMixByPeriodStoreWideViewModel : IViewModel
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

		public PosOffline PosOffline { get; private set; }

		public PosLogged PosLogged { get; private set; }

        public IEnumerable<MissingDates> Pos { get; set; }

        public Pod Pod { get; private set; }
        public PosMissingDate MissingDates { get; protected set; }

        /// <summary>
        /// Sets the report properties in one pass, and they keep their defaults until this runs.
        /// </summary>
        public void FillFrom(ComposeContext context)
		{
			XmlRootMapper xmlRootMapper = new XmlRootMapper(context);
			ICashRootMap cashRoot = xmlRootMapper.CashRoot();

			ReportConfig = new ReportConfig(xmlRootMapper.ConfigRoot(), cashRoot.Pos());
			PrintDate = new PrintDate(cashRoot);
			DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
			Pod = new Pod(xmlRootMapper.CashRoot());

			// This operation kind map is used again for the coupon totals, so both the transaction
			// counts and the discount amounts share one starting point.
			IOperationKindMap operationKind = cashRoot.CashStatistics().SaleType().OperationKind();

			// Keeps only sale and discount operation kinds, then only cash entries whose net
			// amount is zero, and NumberOfTCs receives these alongside the full count.
			TotalTcReduce negativeTotalTcReduce = new TotalTcReduce(operationKind
				.WhereIdIn(OperationKind.Sale,
				           OperationKind.Discount)
				.CashTotals().Cash()
				.WhereNetAmountEqualsZero());

			// Unlike the reduce above, this one covers every cash total with no operation kind
			// filter.
			TotalTcReduce amountTotalTcReduce = new TotalTcReduce(xmlRootMapper.CashRoot().CashTotals().Cash());

			NumberOfTCs = new NumberOfTCs(amountTotalTcReduce, negativeTotalTcReduce);

			IProductMixRootMap productMixRoot = xmlRootMapper.ProductMixRoot();

			// The product info lookup is reduced once and passed to every summary and family group
			// reduce, so both sides resolve products against the same data.
			var productFamilyGroups = productMixRoot.ProductInfo().Reduce<ProductInfoReduce>().Value;

			IFamilyGroupMap familyGroup = productMixRoot.FamilyGroup();
			IFamilyGroupMap products = familyGroup.FilterProducts();
			IFamilyGroupMap nonProducts = familyGroup.FilterNonProducts();

			Product productSummary = products.Product().Reduce<SummaryReduce>(productFamilyGroups).Value;

			Product nonProductSummary = nonProducts.Product().Reduce<SummaryReduce>(productFamilyGroups).Value;

			// Summary must exist before the family group rows, because its Total.Amount goes into
			// both reduces below.
			Summary = new Summary(productSummary, nonProductSummary);

			Products = products.Reduce<FamilyGroupReduce>(productFamilyGroups, Summary.Total.Amount).Value;

			NonProducts = nonProducts.Reduce<FamilyGroupReduce>(productFamilyGroups,
				Summary.Total.Amount).Value;

			// The operation types are taken per side, so the same type name yields separate
			// product and non-product totals.
			IOperationTypeMap productOpertaion = products.Product().OperationType();

			IOperationTypeMap nonProductOpertaion = nonProducts.Product().OperationType();

			// Products get manager, crew, discount and sale reduces, while non-products get only
			// manager, crew and discount.
			ProductMealDiscountReduce managerMealReduceForProducts = productOpertaion
				.WhereTypeNameIn(OperationTypes.MANAGER)
				.ProductMix()
				.Reduce<ProductMealDiscountReduce>();

			ProductMealDiscountReduce crewReduceForProducts = productOpertaion
				.WhereTypeNameIn(OperationTypes.CREW)
				.ProductMix()
				.Reduce<ProductMealDiscountReduce>();

			ProductMealDiscountReduce discountReduceForProducts = productOpertaion
				.WhereTypeNameIn(OperationTypes.DISCOUNT)
				.ProductMix()
				.Reduce<ProductMealDiscountReduce>();

			ProductMealDiscountReduce saleReduceForProducts = productOpertaion
				.WhereTypeNameIn(OperationTypes.SALE)
				.ProductMix()
				.Reduce<ProductMealDiscountReduce>();

			ProductMealDiscountReduce nonManagerMealReduceForProducts = nonProductOpertaion
				.WhereTypeNameIn(OperationTypes.MANAGER)
				.ProductMix()
				.Reduce<ProductMealDiscountReduce>();

			ProductMealDiscountReduce nonCrewReduceForProducts = nonProductOpertaion
				.WhereTypeNameIn(OperationTypes.CREW)
				.ProductMix()
				.Reduce<ProductMealDiscountReduce>();

			ProductMealDiscountReduce nonDiscountReduceForProducts = nonProductOpertaion
				.WhereTypeNameIn(OperationTypes.DISCOUNT)
				.ProductMix()
				.Reduce<ProductMealDiscountReduce>();

            // Coupon-kind cash totals feed both CouponAmount and CrewAmount through this one
            // mapper.
            IMapper totalDiscountInMixOfProducts = operationKind.WhereIdIn(OperationKind.Coupon).CashTotals().Cash();

			CouponAmount couponAmountForProducts = new CouponAmount(totalDiscountInMixOfProducts);

			CrewAmount crewAmountForProducts = new CrewAmount(totalDiscountInMixOfProducts);

			ManagerMealTotalDiscount = new ManagerMealTotalDiscount(managerMealReduceForProducts,
				nonManagerMealReduceForProducts, couponAmountForProducts);

			EmployeeMealTotalDiscount = new EmployeeMealTotalDiscount(crewReduceForProducts,
				nonCrewReduceForProducts, crewAmountForProducts);

			// Only the product side's sale reduce goes into OtherDiscounts, next to both discount
			// reduces and the two cash-based amounts.
			OtherDiscounts = new OtherDiscounts(discountReduceForProducts, saleReduceForProducts,
				nonDiscountReduceForProducts, couponAmountForProducts, crewAmountForProducts);

			// This must run last among the totals, because it reads Products, NonProducts and all
			// three discount objects set above.
			TotalLessDiscounts = new TotalLessDiscounts(Products, NonProducts, ManagerMealTotalDiscount,
				EmployeeMealTotalDiscount, OtherDiscounts);

			// PosOffline and PosLogged read the cash root's POS data, while MissingDates reads the
			// product mix root's POS data.
			PosOffline = new PosOffline(cashRoot.Pos());

			PosLogged = new PosLogged(cashRoot.Pos());

			MissingDates = new PosMissingDate(productMixRoot.Pos());
		}
    }
}
