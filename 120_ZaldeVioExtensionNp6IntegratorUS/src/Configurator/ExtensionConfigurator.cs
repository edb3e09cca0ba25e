/*
 * Builds and commits a "USReportsOperations" configuration section through the integrator's
 * section builder. Its "Common" sub-section draws tax types and chains from the store XML, adds
 * localization and report mappings that carry defaults, and adds ingredient groups. Its
 * "ReportsNodes" list holds one entry per service name passed in. Each node entry gets its name,
 * CSO.UserInterface mappings, a Report sub-section and store-wide values read per node with
 * literal fallbacks. ConfigureReportsExtension must be called first, because it stores the
 * integrator that every other method reads.
 */
namespace ZaldeVio.Extension.Np6Integrator.USReports.Operations.Configurator
{
	using System.ComponentModel.Composition;
	using System.Linq;
	using System.Xml.Linq;
	using ZaldeVio.Contracts.PosContracts.Np6Integrator;
	using ZaldeVio.Extension.Np6Integrator.USReports.Operations.Extensions;
	using ZaldeVio.Framework;

	[Export(typeof(IExtensionConfigurator))]
	public class ExtensionConfigurator : IExtensionConfigurator
	{
		/// <summary>
		/// Assigned only by ConfigureReportsExtension; GetConfigFromPosDb and the tax and
		/// ingredient fillers read it, so they rely on that call having run.
		/// </summary>
		private INp6IntegratorPlugin Integrator { get; set; }

		public void ConfigureReportsExtension(INp6IntegratorPlugin integrator, System.Collections.Generic.List<string> services)
		{
			Integrator = integrator;
			var configSectionBuilder = this.Integrator.CreateConfigurationSectionBuilder("USReportsOperations");

			configSectionBuilder.ForSubSection("Common", this.MapCommon)
				 .ForListSubSection(
					 "ReportsNodes",
					 sectionBuilder => { this.MapServiceNodes(sectionBuilder, services); });

			// Commit is called once, after both the Common and ReportsNodes sub-sections have been
			// declared on the builder.
			configSectionBuilder.Commit();
		}

		private void MapServiceNodes(IConfigurationListSectionBuilder builder, System.Collections.Generic.List<string> services)
		{
			// The lambda returns the captured list itself, not a copy, and each string in it
			// becomes one node entry mapped by MapServiceNode.
			builder.FromCustomEntity(
				() => services,
				this.MapServiceNode);
		}

		private void MapCommon(IConfigurationSectionBuilder builder)
		{
			// The MapReport passed here is the single-argument mapper overload, picked by delegate
			// type; node entries use the builder overload that takes a node name.
			builder.ForSubSection("TaxTable", this.MapTaxTable)
				.FromStoreProfile("Localization", this.MapLocalization)
				.FromStoreProfile("Report", this.MapReport)
				.ForListSubSection("LanrarelIngredientGroups", this.MapLanrarelIngredientGroups);
		}

		private void MapServiceNode(IConfigurationSectionBuilder builder, string nodeName)
		{
			// The nested Report sub-section calls the per-node MapReport overload, so the node
			// name reaches its POS and Report lookups.
			builder.SetParameter("NodeName", nodeName)
				.FromServiceConfiguration(nodeName, "CSO.UserInterface", this.MapCsoUserInterface)
				.ForSubSection(
					"Report",
					sectionBuilder => this.MapReport(sectionBuilder, nodeName));

			this.MapServiceNodeForCustomEntities(builder, nodeName);
		}

		private void MapServiceNodeForCustomEntities(IConfigurationSectionBuilder builder, string nodeName)
		{
			// Each lookup passes its last argument as the fallback; for example, SelectedCurrency
			// is requested with "OFF" and ServicTarget with "90".
			var selectedCurrency = this.GetConfigFromPosDb(nodeName, "Store.wide", "ForeignCurrency", "SelectedCurrency", "OFF");
			var servicTarget = this.GetConfigFromPosDb(nodeName, "Store.wide", "ProductionPresets", "ServicTarget", "90");
			var oepeTarget = this.GetConfigFromPosDb(nodeName, "Store.wide", "ProductionPresets", "OEPETarget", "120");
			// This value is set as the raw string, whereas MapReport passes its own
			// SalesReceiptSEQFormat reads through ConvertParamValueToBool.
			var salesReceiptSeqFormat = this.GetConfigFromPosDb(nodeName, "Store.wide", "Report", "SalesReceiptSEQFormat", "false");

			builder
				.SetParameter("SelectedCurrency", selectedCurrency)
				.SetParameter("ServicTarget", servicTarget)
				.SetParameter("OEPETarget", oepeTarget)
				.SetParameter("SalesReceiptSEQFormat", salesReceiptSeqFormat)
				.ForSubSection(
					"ValueMealDisplay", 
					configBuilder =>
					{
						var vmDisplayShowAsSinglePrice = this.GetConfigFromPosDb(nodeName, "Store.wide", "ValueMealDisplay", "VMDisplay_ShowAsSinglePrice", "ENABLED");
						var vmDisplayShowUpCharge = this.GetConfigFromPosDb(nodeName, "Store.wide", "ValueMealDisplay", "VMDisplay_ShowUpCharge", "ENABLED");
						var vmDisplayUpChargeText = this.GetConfigFromPosDb(nodeName, "Store.wide", "ValueMealDisplay", "VMDisplay_UpChargeText", "Drink Upcharge");
						var vmDisplayShowDiscount = this.GetConfigFromPosDb(nodeName, "Store.wide", "ValueMealDisplay", "VMDisplay_ShowDiscount", "DISABLED");
						var vmDisplayDiscountText = this.GetConfigFromPosDb(nodeName, "Store.wide", "ValueMealDisplay", "VMDisplay_DiscountText", "Down Charge");
						var vmDisplayInLineText = this.GetConfigFromPosDb(nodeName, "Store.wide", "ValueMealDisplay", "VMDisplay_InLineText", "DISABLED");
						var vmDisplaySuppressDiscount = this.GetConfigFromPosDb(nodeName, "Store.wide", "ValueMealDisplay", "VMDisplay_SuppressDiscount", "ENABLED");

						// ConvertParamValueToBool turns "ENABLED" into "true" and "DISABLED" into
						// "false", ignoring case, and passes any other value through unchanged.
						// The default "ENABLED" therefore becomes "true", while text values such
						// as "Drink Upcharge" are set without conversion.
						configBuilder
							.SetParameter("ShowAsSinglePrice", vmDisplayShowAsSinglePrice.ConvertParamValueToBool())
							.SetParameter("ShowUpCharge", vmDisplayShowUpCharge.ConvertParamValueToBool())
							.SetParameter("UpchargeText", vmDisplayUpChargeText)
							.SetParameter("ShowDiscount", vmDisplayShowDiscount.ConvertParamValueToBool())
							.SetParameter("DiscountText", vmDisplayDiscountText)
							.SetParameter("InlineText", vmDisplayInLineText.ConvertParamValueToBool())
							.SetParameter("SuppressDiscount", vmDisplaySuppressDiscount.ConvertParamValueToBool());
					});
		}

		/// <summary>
		/// Every node-level read goes through here with a culture-invariant, case-sensitive
		/// StringComparer for the section lookup.
		/// </summary>
		private string GetConfigFromPosDb(string serviceNode, string configurationName, string sectionName, string paramName, string fallback)
			=> Integrator.GetConfigurationParamFromServiceConfigFileUsingSectionComparer(
					serviceNode,
					configurationName,
					sectionName,
					paramName,
					fallback,
					System.StringComparer.InvariantCulture);

		private void MapLocalization(IConfigurationSectionMapper mapper)
		{
			mapper
				.MapParameter("DateFormat", "DateFormat", "MM/dd/yyyy")
				.MapParameter("TimeFormat", "TimeFormat", "hh:mm")
				.MapParameter("Language", "Language", "en")
				.MapParameter("CountryId", "CountryId", "US");
		}

		private void MapReport(IConfigurationSectionMapper mapper)
		{
			mapper.MapParameter("SalesReceiptSEQFormat", "SalesReceiptSEQFormat", "false");
		}

		private void MapCsoUserInterface(IConfigurationSectionMapper mapper)
		{
			mapper
				.MapParameter(
					"tableService.printSlip",
					"PrintSlip",
					"true")
				.MapParameter(
					"RMHC.donationProductCode",
					"DonationProductCode",
					"-1");
		}

		private void MapReport(IConfigurationSectionBuilder builder, string nodeName)
		{
			// Both reads use the node's "POS" configuration rather than "Store.wide", so they can
			// differ from the same names read in MapServiceNodeForCustomEntities.
			var plMember = this.GetConfigFromPosDb(nodeName, "POS", "Report", "PLBarCode", "false");
			var dtMember = this.GetConfigFromPosDb(nodeName, "POS", "Report", "SalesReceiptSEQFormat", "false");
			
			// SalesReceiptSEQFormat is written both from the POS configuration and from the node's
			// Report service configuration. Each source's value goes through
			// ConvertParamValueToBool.
			builder
				.SetParameter("PLBarCode", plMember.ConvertParamValueToBool())
				.SetParameter("SalesReceiptSEQFormat", dtMember.ConvertParamValueToBool())
				.FromServiceConfiguration(nodeName, "Report", mapper => mapper.MapParameter("DTDualPoint", "DTDualPoint", "false", paramValue => paramValue.ConvertParamValueToBool()))
				.FromServiceConfiguration(nodeName, "Report", mapper => mapper.MapParameter("SalesReceiptSEQFormat", "SalesReceiptSEQFormat", "false", paramValue => paramValue.ConvertParamValueToBool()));
		}

		private void MapTaxTable(IConfigurationSectionBuilder builder)
		{
			builder
				.ForListSubSection("TaxTypes", this.FillTaxType)
				.ForListSubSection("TaxChains", this.FillTaxChain);
		}

		private void FillTaxType(IConfigurationListSectionBuilder builder)
		{
			// Only TaxType elements whose statusCode is exactly "ACTIVE" are included; the
			// comparison uses ==, so it is case-sensitive. HasAttribute is checked before
			// GetAttribute, and the query is rebuilt each time the factory lambda runs.
			builder.FromCustomEntity(() => from x in this.Integrator.StoreDbXml.Descendants("TaxType") where
				 x.HasAttribute("statusCode") && x.GetAttribute("statusCode") == "ACTIVE" select x,
				 (sectionBuilder, s) =>
					sectionBuilder.SetParameter("TaxId", s.GetElement("TaxId"))
								.SetParameter("TaxRate", s.GetElement("TaxRate")));
		}

		private void FillTaxChain(IConfigurationListSectionBuilder builder)
		{
			// For each active chain, the nested TaxTypeIds list is filled from that same chain
			// element s, so ids never mix across chains.
			builder.FromCustomEntity(() => from x in this.Integrator.StoreDbXml.Descendants("TaxChain") where x.HasAttribute("statusCode") && x.GetAttribute("statusCode") == "ACTIVE" select x,
						 (sectionBuilder, s) =>
							 sectionBuilder.SetParameter("TaxChainId", s.GetElement("TaxChainId"))
										   .SetParameter("Rule", s.GetElement("Rule"))
											.ForListSubSection("TaxTypeIds", taxTypeIdsBuilder => this.FillTaxTypeId(taxTypeIdsBuilder, s)));
		}

		/// <summary>
		/// Lists only the TaxTypeId elements under the given TaxChain.
		/// </summary>
		private void FillTaxTypeId(IConfigurationListSectionBuilder builder, XElement taxChain)
		{
			// Descendants searches every depth under the chain element, not only its direct
			// children.
			builder.FromCustomEntity(
				() => taxChain.Descendants("TaxTypeId"),
				(sectionBuilder, s) => sectionBuilder.SetParameter("taxId", s.GetAttribute("taxId")));
		}

		private void MapLanrarelIngredientGroups(IConfigurationListSectionBuilder builder)
		{
			// Null-conditional access gives null when StoreDB or LanrarelIngredientGroups is absent;
			// that null is what the entity factory returns.
			var lanrarelIngredientGroups = this.Integrator.StoreDbXml.Element("StoreDB")?.Element("LanrarelIngredientGroups")?.Descendants("Group");

			builder.FromCustomEntity(
				() => lanrarelIngredientGroups,
				(sectionBuilder, s) =>
					sectionBuilder.SetParameter("Name", s.GetAttribute("name"))
					.SetParameter("MutuallyExclusive", s.GetAttribute("mutuallyExclusive"))
					.SetParameter("MinQuantity", s.GetAttribute("minQuantity"))
					.SetParameter("MaxQuantity", s.GetAttribute("maxQuantity"))
					.SetParameter("ChargeThreshold", s.GetAttribute("chargeThreshold")));
		}
	}
}
