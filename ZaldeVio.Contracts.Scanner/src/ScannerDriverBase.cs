using System;
using System.Threading.Tasks;
using ZaldeVio.Contracts.Scanner.Models;
using ZaldeVio.Framework.DriverContracts;

namespace ZaldeVio.Contracts.Scanner
{
    public abstract class ScannerDriverBase : DriverBase, IScannerDriver
    {
        public event EventHandler<ScannerStatusChangedEventArgs> ScannerStatusChanged;

        /// <summary>
        /// Raises ScannerStatusChanged with this driver as sender; does nothing when no handler is
        /// attached.
        /// </summary>
        protected virtual void OnScannerStatusChanged(ScannerStatusChangedEventArgs status)
        {
            ScannerStatusChanged?.Invoke(this, status);
        }

        public abstract Task<ScannerStatus> StartCaptureAsync();
        public abstract Task<ScannerStatus> StopCaptureAsync();
    }
}
