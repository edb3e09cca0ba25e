/*
 * Declares the settings section named "MINIORB" as a set of typed parameters. Each parameter is
 * built with a key, a description and, in most cases, a default from DefaultMiniOrbConfig. The
 * parameters are readonly fields created by field initializers, so they all exist before the
 * constructor passes the section name and description to ConfigurationSectionHolder. Several keys
 * repeat keys in OrbConfiguration, but here they take their defaults from the mini-board
 * constants.
 */
using ZaldeVio.Contracts.ORB.Configurations.DefaultParameters;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ORB.Configurations
{
    public class MiniOrbConfiguration : ConfigurationSectionHolder
    {
        public readonly IntParameter TotalVisibleOrders = new IntParameter("TotalVisibleOrders", "Show of the TotalVisibleOrders")
        {
            DefaultValue = DefaultMiniOrbConfig.TotalVisibleOrders
        };

        public readonly IntParameter OrderReadyWarningInSeconds = new IntParameter("OrderReadyWarningInSeconds", "Show Order Ready Warning In Seconds")
        {
            DefaultValue = DefaultMiniOrbConfig.OrderReadyWarningInSeconds
        };

        public readonly IntParameter OrderReadyRemovalDelayInSeconds = new IntParameter("OrderReadyRemovalDelayInSeconds", "Show Order Ready Removal Delay In Seconds")
        {
            DefaultValue = DefaultMiniOrbConfig.OrderReadyRemovalDelayInSeconds
        };

        public readonly IntParameter CheckDigitLength = new IntParameter("CheckDigitLength", "Show Check Digit Length")
        {
            DefaultValue = DefaultMiniOrbConfig.CheckDigitLength
        };

        public readonly BooleanParameter DisplayTimeFeature = new BooleanParameter("DisplayTimeFeature", "Show Display Time Feature")
        {
            DefaultValue = DefaultMiniOrbConfig.DisplayTimeFeature
        };

        public readonly IntParameter DesiredScreenIndex = new IntParameter("DesiredScreenIndex", "Show Desired Screen Index")
        {
            DefaultValue = DefaultMiniOrbConfig.DesiredScreenIndex
        };

        public readonly BooleanParameter ShowMouseCursor = new BooleanParameter("ShowMouseCursor", "Show Mouse Cursor")
        {
            DefaultValue = DefaultMiniOrbConfig.ShowMouseCursor
        };

        public readonly StringParameter OrderStatus = new StringParameter("OrderStatus", "Status of Orders showed")
        {
            DefaultValue = DefaultMiniOrbConfig.OrderStatus
        };

        /// <summary>
        /// The default is computed rather than copied: DefaultMiniOrbConfig.AutoBumpOrdersInMinutes
        /// divided by DefaultMiniOrbConfig.TimeConstant, so a value of 600 with a constant of 60
        /// would give a default of 10.
        /// </summary>
        public readonly IntParameter AutoBumpOrdersInMinutes = new IntParameter("AutoBumpOrdersInMinutes", "Time limit for orders to be Auto Bump")
        {
            DefaultValue = DefaultMiniOrbConfig.AutoBumpOrdersInMinutes/DefaultMiniOrbConfig.TimeConstant
        };

        /// <summary>
        /// The key string is "AutoBumpOrdersCheckInSeconds", with an s after Order that the field
        /// name lacks, so anything that reads the stored value by key must use the key's spelling.
        /// </summary>
        public readonly IntParameter AutoBumpOrderCheckInSeconds = new IntParameter("AutoBumpOrdersCheckInSeconds", "time to check if there are orders to perform auto bump")
        {
            DefaultValue = DefaultMiniOrbConfig.AutoBumpOrdersCheckInSeconds
        };

        /// <summary>
        /// Unlike most parameters here, the default is a literal of two digits, so by its
        /// description an order number ending in 1234 would show as 34. MinValue declares that no
        /// fewer than one digit may be configured.
        /// </summary>
        public readonly IntParameter OrderIdDigits = new IntParameter("OrderIdDigits", "Quantity of the rightmost digits of the order number to be displayed on ORB")
        {
            DefaultValue = 2,
            MinValue=1
        };

        /// <summary>
        /// This is the only parameter in this section built without a DefaultValue.
        /// </summary>
        public readonly StringParameter RegisterMapping = new StringParameter("RegisterMapping", "This parameter relates a register number to a register ID. The register ID is part of the order number shown in MiniORB");

        public readonly StringParameter ServiceOrbHeader = new StringParameter("ServiceOrbHeader", "Service ORB Header")
        {
            DefaultValue = ""
        };

        public MiniOrbConfiguration() : base("MINIORB", "Configuration of the Mini Orb")
        {
        }
    }
}
