using ZaldeVio.Contracts.Scanner.Models;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.Scanner
{
    /// <summary>
    /// Service-side base that leaves both scanner operations to the concrete service.
    /// </summary>
    public abstract class ScannerBase : ServiceBase, IScanner
    {
        public abstract ScannerStatus StartCapture();
        public abstract ScannerStatus StopCapture();
    }
}
