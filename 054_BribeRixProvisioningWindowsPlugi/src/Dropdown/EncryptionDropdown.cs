/*
 * Loads the choices for the encryption dropdown when an instance is constructed. It asks a shared
 * utility for the items registered under this assembly's name and the key "EncryptionType". If the
 * lookup reports failure or throws, Items is not assigned here; the failure is only logged.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using log4net;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.Util;

namespace BribeRix.Provisioning.Windows.Plugins.Wireless.Dropdown
{
    [XmlRoot("Dropdown")]
    public class EncryptionDropdown : DropdownItemBase
    {
        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public EncryptionDropdown()
        {
            try
            {
                // The assembly name and dropdown name together form the lookup key, so both must
                // be set before the utility call below.
                this.PluginAssembly = Assembly.GetExecutingAssembly().GetName().Name;
                this.DropDownName = "EncryptionType";

                var dropDownResult = DropDownUtility.PopulateDropdownItems(this.PluginAssembly, this.DropDownName);
                if (dropDownResult.Success)
                {
                    this.Items = dropDownResult.Data;
                }
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception loading market dropdown items: {0}", e);
            }
        }
    }
}
