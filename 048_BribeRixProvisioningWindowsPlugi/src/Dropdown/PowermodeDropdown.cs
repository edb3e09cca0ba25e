namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Dropdown
{
    using System;
    using System.Reflection;
    using System.Xml.Serialization;
    using log4net;
    using BribeRix.Provisioning.Portable.Core;
    using BribeRix.Provisioning.Portable.Core.Xml;
    using BribeRix.Provisioning.Windows.Shared.Util;

    /// <summary>
    /// This class handles the custom items for the specific dropdowns of this plugin
    /// </summary>
    [XmlRoot("Dropdown")]
    public class PowermodeDropdown : DropdownItemBase
    {
        /// <summary>
        /// log4net logger
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Initializes a new instance of the <see cref="PowermodeDropdown" /> class.
        /// </summary>
        public PowermodeDropdown()
        {
            // PluginAssembly and DropDownName must be set before PopulateDropdownItems, which
            // looks the items up by these two values. When the lookup fails, Items is left as the
            // base class set it. Exceptions are logged only, so construction never throws.
            try
            {
                // Automatically initialize common properties 
                PluginAssembly = Assembly.GetExecutingAssembly().GetName().Name;
                DropDownName = "Powermode";

                Result<System.Collections.Generic.List<DropDownItem>> result = DropDownUtility.PopulateDropdownItems(PluginAssembly, DropDownName);

                if (result.Success)
                {
                    Items = result.Data;
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception loading market dropdown items: {0}", ex);
            }
        }
    }
}
