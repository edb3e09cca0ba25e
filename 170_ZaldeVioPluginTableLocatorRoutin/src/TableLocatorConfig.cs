/*
 * Holds the table locator subsection of Config: whether the locator is enabled, the display
 * template, whose default matches TableLocatorHelper.DefaultTemplate, and whether
 * HandleTableLocatorSendTableMessage publishes a Track = false message for a tag whose status is
 * "Customer Fulfilled".
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.TableLocatorRouting
{
    public class TableLocatorConfig : ConfigurationSectionHolder
    {

        public readonly BooleanParameter IsEnabled = new BooleanParameter("IsEnabled", "Defines if table locator is enabled") {DefaultValue = false};
        public readonly StringParameter Template = new StringParameter("Template", "Defines the table locator template") { DefaultValue = "[ORDERTYPE][TAG][-][TABLE]"};
        public BooleanParameter LocatorDeviceAfterBumpTracking = new BooleanParameter("LocatorDeviceAfterBumpTracking", "Defines whether the locator device is tracked after an order is bumped off the FC Expo monitor.") { DefaultValue = false};

        public TableLocatorConfig()
            : base("TableLocatorConfig", "Table Locator Configuration")
        {
        }
    }
}
