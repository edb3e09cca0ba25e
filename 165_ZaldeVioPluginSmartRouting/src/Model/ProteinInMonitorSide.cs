/*
 * Pairs a monitor side with a full sub-order key string.
 */
namespace ZaldeVio.Plugin.SmartRouting.Model
{
  public class ProteinInMonitorSide
  {
    public string MonitorSide { get; set; }
    public string FullSubOrderKey { get; set; }
  }
}
