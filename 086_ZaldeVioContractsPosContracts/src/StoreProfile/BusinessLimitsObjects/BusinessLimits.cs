/*
 * Root configuration section for the store's business limits. It groups nested sections for sale,
 * reduction, breakfast, discount, coupon, promo item, bypass and crew limits, alongside standalone
 * string, decimal and int parameters. The constructor creates every child section and parameter
 * with its name and description. The whole tree therefore exists as soon as a BusinessLimits
 * instance is constructed.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.PosContracts.StoreProfile.BusinessLimitsObjects
{
	public class BusinessLimits : ConfigurationSectionHolder
	{
		public SaleLimit SaleLimit;
		public FrontCounterTimeOver FrontCounterTimeOver;
		/// <summary>
		/// Parameters are readonly, while the nested sections are plain fields that can be replaced
		/// after construction.
		/// </summary>
		public readonly StringParameter ReductionValidationMode;
		public Tred Tred;
		public Breakfast Breakfast;
		public readonly StringParameter BlockTime;
		public readonly DecimalParameter InitialFloatLimit;
		public readonly DecimalParameter StoreWidePettyCashAmountLimit;
		public readonly IntParameter FutureDayOpenLimit;
		public PromoItemLimit PromoItemLimit;
		public ByPassLimit ByPassLimit;
		public DiscountLimit DiscountLimit;
		public CouponLimit CouponLimit;
		public readonly DecimalParameter NoTaxSaleAmountLimit;
		public readonly StringParameter PromoValidationMode;
		public CrewLimit CrewLimit;
		/// <summary>
		/// Repeated DailyLimitExclusion sections, each holding one excluded Id.
		/// </summary>
		public ListSectionHolder<DailyLimitExclusion> DailyLimitExclusions;

		public BusinessLimits() : base("BusinessLimits", "Configuration related to business limits of the Store")
		{
			SaleLimit = new SaleLimit();
			FrontCounterTimeOver = new FrontCounterTimeOver();
			ReductionValidationMode = new StringParameter("ReductionValidationMode", "Defines the method used by NP6 to allow transaction reductions also known as 'T-Reds'");
			ReductionValidationMode.AllowedValues = new List<string> { "Limits", "EachReduction", "Off" };
			Tred = new Tred();
			Breakfast = new Breakfast();
			BlockTime = new StringParameter("BlockTime","Represents the amount of hours and minutes that the store may sell items after the midnight of the currently opened business date");
			InitialFloatLimit = new DecimalParameter("InitialFloatLimit","Defines the maximum allowed amount for the register initial float when a cashier is logged");
			StoreWidePettyCashAmountLimit = new DecimalParameter("StoreWidePettyCashAmountLimit","Defines amount limit for the register 'Other Receipts' and 'Petty Cash' individual transactions");
			FutureDayOpenLimit = new IntParameter("FutureDayOpenLimit","Defines the table locator template");
			PromoItemLimit = new PromoItemLimit();
			ByPassLimit = new ByPassLimit();
			DiscountLimit = new DiscountLimit();
			CouponLimit = new CouponLimit();
			NoTaxSaleAmountLimit = new DecimalParameter("NoTaxSaleAmountLimit","Defines the maximum no tax sales amount allowed in a sale without manager authorization");
			PromoValidationMode = new StringParameter("PromoValidationMode", "Defines the behavior of the Promo Item functionality regarding the limits");
			// This mode accepts only EachPromoAfterLimit or Limits, a different set from the
			// values allowed for ReductionValidationMode.
			PromoValidationMode.AllowedValues = new List<string> { "EachPromoAfterLimit", "Limits" };
			CrewLimit = new CrewLimit();
			// DefaultElements is an empty list, so by default no operator id is excluded from the
			// daily reduction and promo checks.
			DailyLimitExclusions = new ListSectionHolder<DailyLimitExclusion>("DailyLimitExclusions", "Lists the operator IDs that are excluded from the daily operation (reduction and promo) validation")
			{DefaultElements = new List<DailyLimitExclusion>()};
		}
	}
}
