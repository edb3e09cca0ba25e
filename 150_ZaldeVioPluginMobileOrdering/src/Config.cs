/*
 * Declares the settings of an "OperationMode" configuration section: a staging clean-up timeout
 * given in hours or in minutes, and a store identifier.
 */
namespace ZaldeVio.Plugin.MobileOrdering {
  using Framework.Configuration;

  public class Config : ConfigurationSectionHolder {
    public readonly DoubleParameter FoundationalCheckInCleanUpTimeout        = new DoubleParameter("foundationalCheckInCleanUpTimeout", "Time in hours") {DefaultValue = 24};
    /// <summary>
    /// Unlike the hours parameter, this one sets no default value.
    /// </summary>
    public readonly DoubleParameter FoundationalCheckInCleanUpTimeoutInMinutes = new DoubleParameter("foundationalCheckInCleanUpTimeoutInMinutes", "Time in minutes");
    public readonly StringParameter StoreId = new StringParameter("StoreId", "Store identification number") {DefaultValue = "0"};
    public Config() : base("OperationMode", "Operation Mode") {}
  }
}
