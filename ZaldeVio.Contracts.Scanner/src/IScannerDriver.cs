using System;
using System.Threading.Tasks;
using ZaldeVio.Contracts.Scanner.Models;
using ZaldeVio.Framework.DriverContracts;

namespace ZaldeVio.Contracts.Scanner
{
    /// <summary>
    /// Scanner driver: capture is started and stopped on request, and each scan arrives as a
    /// status change.
    /// </summary>
    public interface IScannerDriver : IDriver, IDisposable
    {
        event EventHandler<ScannerStatusChangedEventArgs> ScannerStatusChanged;

        Task<ScannerStatus> StartCaptureAsync();
        Task<ScannerStatus> StopCaptureAsync();
    }
}
