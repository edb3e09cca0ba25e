/*
 * Declares the "Common" configuration section shared by report code: a tax table subsection, a
 * list of group subsections, and four text parameters with defaults for date format, time format,
 * language and country. The constructor creates every member and stores it in a readonly field, so
 * the set of members is fixed once the object exists and callers only read values through these
 * fields.
 */
using ZaldeVio.Framework.Configuration;
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Configurations
{
    public class CommonConfig : ConfigurationSectionHolder
    {
        public readonly TaxTableConfig TaxTable;
        public readonly ListSectionHolder<GroupConfig> LanrarelIngredientGroups;
        public readonly StringParameter DateFormat;
        public readonly StringParameter TimeFormat;
        public readonly StringParameter Language;
        public readonly StringParameter CountryId;        

        public CommonConfig()
            : base("Common", "Holds the common configuration for all reports extensions, such as store.wide parameters.")
        {
            TaxTable = new TaxTableConfig();
           
            // The default element list is empty, so no group is predefined and every group must
            // come from configuration.
            LanrarelIngredientGroups = new ListSectionHolder<GroupConfig>("LanrarelIngredientGroups", "Group list from LanrarelIngredientGroups")
            {
                DefaultElements = new List<GroupConfig>() 
            };

            // The defaults are .NET custom format strings; the "hh:mm" time default uses a 12-hour
            // clock with no AM/PM marker, so 14:05 renders as 02:05.
            DateFormat = new StringParameter("DateFormat", "Date format from Store Wide.") { DefaultValue = "MM/dd/yyyy" };
            TimeFormat = new StringParameter("TimeFormat", "Time format from Store Wide.") { DefaultValue = "hh:mm" };
            Language = new StringParameter("Language", "Language code from Store Wide.") { DefaultValue = "en" };
            CountryId = new StringParameter("CountryId", "Country id foreign currency.") { DefaultValue = "US" };
        }
    }
}
