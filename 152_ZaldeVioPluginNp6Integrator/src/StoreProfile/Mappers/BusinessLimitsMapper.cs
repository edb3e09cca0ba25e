/*
 * Fills a configuration section tree with values read from the BusinessLimits store-profile
 * section through IConfigurationSectionBuilder. GetBusinessLimits first stores the plugin
 * instance, then maps the top-level parameters and attaches one callback per subsection. Most
 * subsections read the same BusinessLimits section again but give its keys shorter names inside
 * the subsection. The DailyLimitExclusions list is built from a pipe-separated profile value that
 * is read through the stored instance, so that field has to be set before the list callback runs,
 * which is why it is assigned first.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.Np6Integrator.StoreProfile.Mappers
{
	[Export(typeof (IBusinessLimitsMapper))]
	public class BusinessLimitsMapper : IBusinessLimitsMapper
	{
		/// <summary>
		/// Plugin instance from the latest GetBusinessLimits call; GetGrandTotalExclusions reads
		/// the store profile through it, and each new call replaces it.
		/// </summary>
		private INp6IntegratorPlugin _instance;

		[Import]
		internal ILogger Logger;

		public void GetBusinessLimits(IConfigurationSectionBuilder builder, INp6IntegratorPlugin instance)
		{
			_instance = instance;
			// Top-level keys are mapped first, then each named subsection gets its own callback;
			// Breakfast nests two levels deeper, and DailyLimitExclusions is a list of entries
			// rather than a single section.
			builder.FromStoreProfile("BusinessLimits", MapParameters)
				.ForSubSection("SaleLimit", MapSaleLimit)
				.ForSubSection("FrontCounterTimeOver", MapFrontCounterTimeOver)
				.ForSubSection("Tred", MapTred)
				.ForSubSection("Breakfast", MapBreakfast)
				.ForSubSection("PromoItemLimit", MapPromoItemLimit)
				.ForSubSection("ByPassLimit", MapByPassLimit)
				.ForSubSection("DiscountLimit", MapDiscountLimit)
				.ForSubSection("CouponLimit", MapCouponLimit)
				.ForSubSection("CrewLimit", MapCrewLimit)
				.ForListSubSection("DailyLimitExclusions", MapDailyLimitExclusions);
		}

		/// <summary>
		/// Top-level parameter names match the profile key names one for one.
		/// </summary>
		private void MapParameters(IConfigurationSectionMapper mapper)
		{
			mapper.MapParameter("ReductionValidationMode", "ReductionValidationMode");
			mapper.MapParameter("BlockTime", "BlockTime");
			mapper.MapParameter("InitialFloatLimit", "InitialFloatLimit");
			mapper.MapParameter("StoreWidePettyCashAmountLimit", "StoreWidePettyCashAmountLimit");
			mapper.MapParameter("FutureDayOpenLimit", "FutureDayOpenLimit");
			mapper.MapParameter("NoTaxSaleAmountLimit", "NoTaxSaleAmountLimit");
			mapper.MapParameter("PromoValidationMode", "PromoValidationMode");
		}

		/// <summary>
		/// Renames the keys inside the subsection, for example HighAmountSaleLimit appears as
		/// Amount and HighQuantitySaleLimit as Quantity under SaleLimit.
		/// </summary>
		private void MapSaleLimit(IConfigurationSectionBuilder builder)
		{
			builder.FromStoreProfile("BusinessLimits", mapper =>
			{
				mapper.MapParameter("HighAmountSaleLimit", "Amount");
				mapper.MapParameter("HighQuantitySaleLimit", "Quantity");
			});
		}

		private void MapFrontCounterTimeOver(IConfigurationSectionBuilder builder)
		{
			builder.FromStoreProfile("BusinessLimits", mapper =>
			{
				mapper.MapParameter("FcOrderTakerTimeOver", "OrderTaker");
				mapper.MapParameter("FcCashieringTimeOver", "Cashiering");
				mapper.MapParameter("FcStoreTimeOver", "Store");
			});
		}

		private void MapTred(IConfigurationSectionBuilder builder)
		{
			builder.FromStoreProfile("BusinessLimits", mapper =>
			{
				mapper.MapParameter("TRedBeforeTotal", "BeforeTotal");
				mapper.MapParameter("TRedAfterTotalAmount", "AfterTotalAmount");
				mapper.MapParameter("TRedAfterTotalQuantity", "AfterTotalQuantity");
				mapper.MapParameter("TRedAmountBeforeTotal", "AmountBeforeTotal");
			});
		}

		/// <summary>
		/// Produces WeekDay/BreakfastDay and WeekEnd/BreakfastDay, each with StartTime and
		/// StopTime, filled from the weekday-specific and weekend-specific profile keys.
		/// </summary>
		private void MapBreakfast(IConfigurationSectionBuilder builder)
		{
			builder.ForSubSection("WeekDay", sectionBuilder =>
			{
				sectionBuilder.ForSubSection("BreakfastDay", configurationSectionBuilder =>
				{
					configurationSectionBuilder.FromStoreProfile("BusinessLimits", mapper =>
					{
						mapper.MapParameter("BreakfastStartTimeWeekDay", "StartTime");
						mapper.MapParameter("BreakfastStopTimeWeekDay", "StopTime");
					});
				});
			}).ForSubSection("WeekEnd", sectionBuilder =>
			{
				sectionBuilder.ForSubSection("BreakfastDay", configurationSectionBuilder =>
				{
					configurationSectionBuilder.FromStoreProfile("BusinessLimits", mapper =>
					{
						mapper.MapParameter("BreakfastStartTimeWeekEnd", "StartTime");
						mapper.MapParameter("BreakfastStopTimeWeekEnd", "StopTime");
					});
				});
			});
		}

		private void MapPromoItemLimit(IConfigurationSectionBuilder builder)
		{
			builder.FromStoreProfile("BusinessLimits", mapper =>
			{
				mapper.MapParameter("PromoItemQuantityLimit", "Quantity");
				mapper.MapParameter("PromoItemAmountLimit", "Amount");
			});
		}

		private void MapByPassLimit(IConfigurationSectionBuilder builder)
		{
			builder.FromStoreProfile("BusinessLimits", mapper =>
			{
				mapper.MapParameter("BypassIndividualDiscountAmountLimit", "IndividualDiscountAmount");
				mapper.MapParameter("BypassPromoPerItemQuantityLimit", "PromoPerItemQuantity");
			});
		}

		private void MapDiscountLimit(IConfigurationSectionBuilder builder)
		{
			builder.FromStoreProfile("BusinessLimits", mapper =>
			{
				mapper.MapParameter("DiscountAmountLimit", "Amount");
				mapper.MapParameter("DiscountQuantityLimit", "Quantity");
			});
		}

		private void MapCouponLimit(IConfigurationSectionBuilder builder)
		{
			builder.FromStoreProfile("BusinessLimits", mapper =>
			{
				mapper.MapParameter("CouponAmountLimit", "Amount");
				mapper.MapParameter("CouponQuantityLimit", "Quantity");
			});
		}

		private void MapCrewLimit(IConfigurationSectionBuilder builder)
		{
			builder.FromStoreProfile("BusinessLimits", mapper =>
			{
				mapper.MapParameter("CrewTRedDailyLimit", "TredDaily");
				mapper.MapParameter("CrewPromoDailyLimit", "PromoDaily");
			});
		}

		/// <summary>
		/// Adds one list entry per exclusion string, each holding a single Id parameter set to that
		/// string.
		/// </summary>
		private void MapDailyLimitExclusions(IConfigurationListSectionBuilder builder)
		{
			builder.FromCustomEntity(GetGrandTotalExclusions, (configurationSectionBuilder, s) =>
			{
				configurationSectionBuilder.SetParameter("Id", s);
			});
		}

		/// <summary>
		/// Reads DailyLimitExclusionList from the BusinessLimits section and turns it into separate
		/// exclusion ids.
		/// </summary>
		private IEnumerable<string> GetGrandTotalExclusions()
		{
			var parameter = _instance.GetStoreProfileConfig("BusinessLimits", "DailyLimitExclusionList", "");
			// A blank, empty or null value gives an empty list rather than a single blank entry.
			if (string.IsNullOrWhiteSpace(parameter))
			{
				return new List<string>();
			}

			// Empty pieces are dropped but whitespace is not trimmed: "A||B|" gives A and B, while
			// "A | B" gives "A " and " B".
			return parameter.Split(new[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
