/*
 * Fills a configuration section tree with values from the Localization store-profile section.
 * GetLocalization maps country, language and variant at the top level, then adds six subsections.
 * Each subsection reads related keys from the same Localization section and gives them shorter
 * names, so DecimalSeparator becomes Decimal under Separator. The class keeps no state and needs
 * no plugin instance.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Plugin.Np6Integrator.StoreProfile.Mappers
{
	[Export(typeof (ILocalizationMapper))]
	public class LocalizationMapper : ILocalizationMapper
	{
		public void GetLocalization(IConfigurationSectionBuilder builder)
		{
			// Each ForSubSection call is chained on the result of the previous one, and the
			// subsections appear in the listed order.
			builder.FromStoreProfile("Localization", MapParameters)
				.ForSubSection("Format", MapFormat)
				.ForSubSection("Separator", MapSeparator)
				.ForSubSection("Currency", MapCurrency)
				.ForSubSection("MinAmount", MapMinAmount)
				.ForSubSection("CurrencyFormat", MapCurrencyFormat)
				.ForSubSection("RoundingRule", MapRoundingRule)
				;
		}

		/// <summary>
		/// Top-level parameter names match the profile keys one for one.
		/// </summary>
		private void MapParameters(IConfigurationSectionMapper mapper)
		{
			mapper.MapParameter("CountryId", "CountryId");
			mapper.MapParameter("Language", "Language");
			mapper.MapParameter("Variant", "Variant");
		}

		private void MapFormat(IConfigurationSectionBuilder builder)
		{
			builder.FromStoreProfile("Localization", mapper =>
			{
				mapper.MapParameter("DateFormat", "Date");
				mapper.MapParameter("TimeFormat", "Time");
			});
		}

		private void MapSeparator(IConfigurationSectionBuilder builder)
		{
			builder.FromStoreProfile("Localization", mapper =>
			{
				mapper.MapParameter("DecimalSeparator", "Decimal");
				mapper.MapParameter("ThousandSeparator", "Thousand");
			});
		}

		private void MapCurrency(IConfigurationSectionBuilder builder)
		{
			builder.FromStoreProfile("Localization", mapper =>
			{
				mapper.MapParameter("CurrencyName", "Name");
				mapper.MapParameter("CurrencySymbol", "Symbol");
				mapper.MapParameter("CurrencyDecimals", "Decimals");
			});
		}

		private void MapMinAmount(IConfigurationSectionBuilder builder)
		{
			builder.FromStoreProfile("Localization", mapper =>
			{
				mapper.MapParameter("MinCirculatingAmount", "Circulating");
				mapper.MapParameter("MinLegalAmount", "Legal");
			});
		}

		private void MapCurrencyFormat(IConfigurationSectionBuilder builder)
		{
			builder.FromStoreProfile("Localization", mapper =>
			{
				mapper.MapParameter("NegativeCurrencyFormat", "Negative");
				mapper.MapParameter("PositiveCurrencyFormat", "Positive");
			});
		}

		/// <summary>
		/// Collects four rounding rules under short names, for example OrderTotalRoundingRule
		/// becomes OrderTotal.
		/// </summary>
		private void MapRoundingRule(IConfigurationSectionBuilder builder)
		{
			builder.FromStoreProfile("Localization", mapper =>
			{
				mapper.MapParameter("OrderTotalRoundingRule", "OrderTotal");
				mapper.MapParameter("TotalDueRoundingRule", "TotalDue");
				mapper.MapParameter("DiscountRoundingRule", "Discount");
				mapper.MapParameter("DefaultRoundingRule", "Default");
			});
		}
	}
}
