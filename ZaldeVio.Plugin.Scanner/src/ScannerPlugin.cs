using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Scanner;
using ZaldeVio.Contracts.Scanner.Messages;
using ZaldeVio.Contracts.Scanner.Models;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Plugin.Scanner
{
    /// <summary>
    /// The scanner service: capture is started and stopped through the scanner's driver, and each scan the driver
    /// reports is published on the hub (topic Scanner), where 099's DriverScanner listens.
    /// </summary>
    [Export(typeof(IScanner))]
    public class ScannerPlugin : ScannerBase
    {
        public ScannerPlugin()
        {
            ScannerDriver = new NullScannerDriver();
        }

        [Import]
        public IScannerDriver ScannerDriver { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IPluginContext PluginContext { get; set; }

        public override void OnStart()
        {
            ScannerDriver.ScannerStatusChanged += OnScannerStatusChanged;
        }

        public override void OnUnload()
        {
            ScannerDriver.ScannerStatusChanged -= OnScannerStatusChanged;
        }

        public override ScannerStatus StartCapture()
        {
            return ScannerDriver.StartCaptureAsync().GetAwaiter().GetResult();
        }

        public override ScannerStatus StopCapture()
        {
            return ScannerDriver.StopCaptureAsync().GetAwaiter().GetResult();
        }

        private void OnScannerStatusChanged(object sender, ScannerStatusChangedEventArgs e)
        {
            MessageHub.PublishAsync(new ScannerStatusChangedMessage(PluginContext.NodeName, PluginContext.ServiceLogicalName) { Status = e.Status });
        }
    }
}
