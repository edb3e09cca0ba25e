/*
 * Plain data holder for one monitor's display name, name and on-device flag.
 */
namespace BribeRix.Provisioning.Windows.Shared.ViewModels
{
    public class DisplayAdaptorViewModel
    {
        public string MonitorDisplayName { get; set; }
        public string MonitorName { get; set; }
        public bool IsMonitorOnDevice { get; set; }
    }
}
