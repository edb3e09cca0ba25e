/*
 * Maps the store profile's TaxDefinition values into a configuration section and its
 * DefaultReceipt, DisplayTax and GrandTotalExclusions sub-sections. GetTaxDefinition stores the
 * plugin instance and attaches the mapping callbacks to the builder. The exclusion list is later
 * read from the plugin's store XML through that stored instance, so GetTaxDefinition must be
 * called on this object before the builder invokes the list callback.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Plugin.Np6Integrator.StoreProfile.Parsers
{
    [Export(typeof(ITaxDefinitionMapper))]
    public class TaxDefinitionMapper : ITaxDefinitionMapper
    {
        /// <summary>
        /// Set by GetTaxDefinition and read only by GetGrandTotalExclusions.
        /// </summary>
        private INp6IntegratorPlugin _instance;

        public void GetTaxDefinition(IConfigurationSectionBuilder builder, INp6IntegratorPlugin instance)
        {
            _instance = instance;
            builder.FromStoreProfile("TaxDefinition", MapParameters)
                .ForSubSection("DefaultReceipt", MapDefaultReceipt)
                .ForSubSection("DisplayTax", MapDisplayTax)
                .ForListSubSection("GrandTotalExclusions", MapGrandTotalExclusions);
        }

        private void MapParameters(IConfigurationSectionMapper mapper)
        {
            mapper.MapParameter("LegalName", "LegalName");
            mapper.MapParameter("WelcomeMessage", "WelcomeMessage");
            mapper.MapParameter("MenuPriceBasis", "MenuPriceBasis");
            mapper.MapParameter("CalculationType", "CalculationType");
        }

        private void MapDefaultReceipt(IConfigurationSectionBuilder builder)
        {
            // The sub-section takes its values from the same TaxDefinition store profile source as
            // the parent, under shorter target names such as Header and Footer.
            builder.FromStoreProfile("TaxDefinition", mapper =>
            {
                mapper.MapParameter("DefaultReceiptHeader", "Header");
                mapper.MapParameter("DefaultReceiptFooter", "Footer");
            });
        }

        private void MapDisplayTax(IConfigurationSectionBuilder builder)
        {
            builder.FromStoreProfile("TaxDefinition", mapper =>
            {
                // Each display flag passes "false" as a third argument, which the other mappings
                // here leave out.
                mapper.MapParameter("DisplayTaxToCustomer", "ToCustomer", "false");
                mapper.MapParameter("DisplayTaxOnSalePanel", "OnSalePanel", "false");
                mapper.MapParameter("DisplayTaxOnReceipt", "OnReceipt", "false");
            });
        }

        private void MapGrandTotalExclusions(IConfigurationListSectionBuilder builder)
        {
            // Each string from GetGrandTotalExclusions becomes one list entry whose Option
            // parameter holds it.
            builder.FromCustomEntity(GetGrandTotalExclusions, (configurationSectionBuilder, s) => configurationSectionBuilder.SetParameter("Option", s));
        }

        private IEnumerable<string> GetGrandTotalExclusions()
        {
            // Takes the first GrandTotalExclusions element at any depth of the store XML and
            // ignores any later matches.
            var facilities = _instance.StoreDbXml.Descendants("GrandTotalExclusions").FirstOrDefault();

            if (facilities == null)
                return new List<string>();

            // Only direct children named GrandTotalOption count, so
            // <GrandTotalOption>X</GrandTotalOption><Other/> yields just "X".
            var allFacilities = facilities.Elements().Where(c => c.Name == "GrandTotalOption");
            // Materializing once keeps Any and the later Select from running the Where query
            // twice.
            var facilitiesList = allFacilities as IList<XElement> ?? allFacilities.ToList();
            
            return facilitiesList.Any() ? facilitiesList.Select(c => c.Value) : new List<string>();
        }
    }
}
