/*
 * Builds the StoreProfileConfig configuration section from the store profile when the integrator
 * starts. OnStarting first updates the configuration manager with a new StoreProfileConfig section
 * and keeps the plugin instance. MapStoreProfile then attaches the StoreDetails parameters and one
 * callback per sub-section to a builder and commits it. BusinessLimits, Localization,
 * TaxDefinition and StoreHours are delegated to imported mappers. The Facilities and PodTypes
 * lists are read directly from the plugin's store XML through the stored instance.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Contracts.PosContracts.StoreProfile;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.Np6Integrator.StoreProfile.Mappers;
using ZaldeVio.Plugin.Np6Integrator.StoreProfile.Parsers;

namespace ZaldeVio.Plugin.Np6Integrator.StoreProfile
{
    [Export(typeof(INp6IntegratorExtension))]
    public class StoreProfileExtension : Np6IntegratorExtensionBase
    {
        #region Fields

        private INp6IntegratorPlugin _instance;

        #endregion

        #region Imports

        [Import]
        internal ILogger Logger;

        [Import]
        internal IBusinessLimitsMapper BusinessLimitsMapper;

        [Import]
        public IConfigurationManager ConfigurationManager { get; set; }

        [Import]
        internal ITaxDefinitionMapper TaxDefinitionMapper;

        [Import]
        internal ILocalizationMapper LocalizationMapper;

        [Import]
        internal IStoreHoursMapper StoreHoursMapper;

        #endregion

        #region OnStarting/OnStpping

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            ConfigurationManager.UpdateSection(new StoreProfileConfig().InternalSection, false, true, false);
            // Stored before MapStoreProfile because the delegating mappers and both XML readers
            // use _instance.
            _instance = instance;
            MapStoreProfile();
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
        }

        #endregion

        #region StoreProfile Config

        private void MapStoreProfile()
        {
            // The chain below attaches the StoreDetails parameters and every sub-section and list
            // sub-section to this builder.
            var cBuilder = _instance.CreateConfigurationSectionBuilder("StoreProfileConfig");
            cBuilder.FromStoreProfile("StoreDetails", MapParameters)
                .ForSubSection("BusinessLimits", MapBusinessLimits)
                .ForSubSection("Localization", MapLocalization)
                .ForSubSection("TaxDefinition", MapTaxDefinition)
                .ForSubSection("StoreHours", MapStoreHours)
                .ForListSubSection("Facilities", MapFacilities)
                .ForListSubSection("PodTypes", MapPodTypes);

            // Commit comes last, after all sub-sections and list sections have been attached.
            cBuilder.Commit();
        }

        private void MapBusinessLimits(IConfigurationSectionBuilder builder)
        {
            BusinessLimitsMapper.GetBusinessLimits(builder, _instance);
        }

        private void MapTaxDefinition(IConfigurationSectionBuilder builder)
        {
            TaxDefinitionMapper.GetTaxDefinition(builder, _instance);
        }

        private void MapLocalization(IConfigurationSectionBuilder builder)
        {
            // Unlike the other delegating mappers, the localization mapper gets only the builder
            // and not the plugin instance.
            LocalizationMapper.GetLocalization(builder);
        }


        private void MapStoreHours(IConfigurationSectionBuilder builder)
        {
            StoreHoursMapper.GetStoreHours(builder, _instance);
        }


        /// <summary>
        /// Static because it uses no instance state. Each call pairs a store profile name with its
        /// StoreDetails target name, so StoreId becomes Id and StorePhone becomes Phone.
        /// </summary>
        private static void MapParameters(IConfigurationSectionMapper mapper)
        {
            mapper.MapParameter("StoreId", "Id");
            mapper.MapParameter("RfmId", "RfmId");
            mapper.MapParameter("CompanyId", "CompanyId");
            mapper.MapParameter("StoreAddress", "Adress");
            mapper.MapParameter("StoreZipCode", "ZipCode");
            mapper.MapParameter("City", "City");
            mapper.MapParameter("State", "State");
            mapper.MapParameter("Country", "Country");
            mapper.MapParameter("Email", "Email");
            mapper.MapParameter("HomePage", "HomePage");
            mapper.MapParameter("StorePhone", "Phone");
            mapper.MapParameter("HelpDeskInfo", "HelpDeskInfo");
            mapper.MapParameter("StoreLatitude", "Latitude");
            mapper.MapParameter("StoreLongitude", "Longitude");
        }

        private void MapFacilities(IConfigurationListSectionBuilder builder)
        {
            // Each facility name becomes one list entry with a Name parameter.
            builder.FromCustomEntity(GetFacilities, (configurationSectionBuilder, s) => configurationSectionBuilder.SetParameter("Name", s));
        }

        private IEnumerable<string> GetFacilities()
        {
            // Only the first StoreFacilities element found anywhere in the store XML is used.
            var facilities = _instance.StoreDbXml.Descendants("StoreFacilities").FirstOrDefault();

            // A missing StoreFacilities element yields an empty sequence and so no list entries,
            // the same result as an element with no Facility children.
            if(facilities == null)
                return new string[0];

            // Only direct Facility children are read. Each contributes its Value, which is its
            // text including that of any nested elements.
            var allFacilities = facilities.Elements().Where(c => c.Name == "Facility");
            var facilitiesList = allFacilities as IList<XElement> ?? allFacilities.ToList();
            if (facilitiesList.Any())
                return facilitiesList.Select(c => c.Value);
            else
                return new string[0];
        }

        private void MapPodTypes(IConfigurationListSectionBuilder builder)
        {
            // PodTypes entries are filled from the StoreType element, with each Point value going
            // into a Name parameter.
            builder.FromCustomEntity(GetStoreTypes, (configurationSectionBuilder, s) => configurationSectionBuilder.SetParameter("Name", s));
        }

        private IEnumerable<string> GetStoreTypes()
        {
            var stores = _instance.StoreDbXml.Descendants("StoreType").FirstOrDefault();

            if(stores == null)
                return new string[0];

            // Follows the same pattern as GetFacilities: the first StoreType element, its direct
            // Point children, and an empty array when either is absent.
            var storeTypes = stores.Elements().Where(c => c.Name == "Point");
            var storeList = storeTypes as IList<XElement> ?? storeTypes.ToList();

            return !storeList.Any() 
                ? new string[0] 
                : storeList.Select(c => c.Value);
        }

        #endregion
    }
}
