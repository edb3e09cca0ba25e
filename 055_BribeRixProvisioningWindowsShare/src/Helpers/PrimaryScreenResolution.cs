using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Shared.Helpers
{
    /// <summary>
    /// Lists the monitors attached to this device, named "device:Primary Screen" or
    /// "device:Secondary Screen" (the scripts take the part before the last colon).
    /// </summary>
    public static class PrimaryScreenResolution
    {
        public static ObservableCollection<DisplayAdaptorViewModel> GetAllMonitors()
        {
            return new ObservableCollection<DisplayAdaptorViewModel>(Screen.AllScreens.Select(screen =>
            {
                var name = string.Format("{0}:{1}", screen.DeviceName, screen.Primary ? "Primary Screen" : "Secondary Screen");
                return new DisplayAdaptorViewModel
                {
                    MonitorName = name,
                    MonitorDisplayName = string.Format("{0} ({1}x{2})", name, screen.Bounds.Width, screen.Bounds.Height),
                    IsMonitorOnDevice = true
                };
            }));
        }
    }
}
