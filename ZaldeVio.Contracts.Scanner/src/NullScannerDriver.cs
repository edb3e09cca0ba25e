using System.ComponentModel.Composition;
using System.Threading.Tasks;
using ZaldeVio.Contracts.Scanner.Models;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Contracts.Scanner
{
    /// <summary>
    /// Stands in when the node has no scanner (the kernel's DriverResolver looks for Null&lt;Type&gt;Driver in the
    /// contract), as the other device contracts' null drivers do: capture starts and stops at once and nothing is
    /// ever scanned.
    /// </summary>
    public class NullScannerDriver : ScannerDriverBase
    {
        private static readonly Task<ScannerStatus> ResolvedTask = Task.FromResult(new ScannerStatus());

        [Import]
        internal ILogger Logger { get; set; }

        public override void OpenDevice()
        {
            Logger.WriteDebug("Null Object for Scanner, without any functionality, has been loaded.");
        }

        public override Task<ScannerStatus> StartCaptureAsync()
        {
            return ResolvedTask;
        }

        public override Task<ScannerStatus> StopCaptureAsync()
        {
            return ResolvedTask;
        }
    }
}
