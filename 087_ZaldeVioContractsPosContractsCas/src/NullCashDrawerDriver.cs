/*
 * Do-nothing cash drawer driver: each call returns one shared completed task holding a status with
 * Opened false, and opening the device only logs.
 */
namespace ZaldeVio.Contracts.PosContracts.CashDrawer
{
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;
    using Framework.Logging;
    using Models;

    public class NullCashDrawerDriver : CashDrawerDriverBase
    {
        private static readonly CashDrawerStatus NullCashDrawerStatus = new CashDrawerStatus();
        /// <summary>
        /// Both methods share this completed task, so changing its status object affects every
        /// caller.
        /// </summary>
        private static readonly Task<CashDrawerStatus> ResolvedTask = TaskEx.FromResult(NullCashDrawerStatus);

        [Import]
        internal ILogger Logger { get; set; }

        public override void OpenDevice()
        {
            // Logger must be composed before this runs, or the call throws.
            Logger.WriteDebug("Null Object for cash drawer, without any functionality, has been loaded.");
        }

        public override Task<CashDrawerStatus> OpenAsync()
        {
            return ResolvedTask;
        }

        public override Task<CashDrawerStatus> GetStatusAsync()
        {
            return ResolvedTask;
        }
    }
}
