/*
 * Do-nothing bump bar driver whose OpenDevice only writes a debug log line and raises no status
 * events itself.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using ZaldeVio.Contracts.BumpBar.Models;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Contracts.BumpBar
{
    public class NullBumpBarDriver : BumpBarDriverBase
    {
        private static readonly BumpBarStatus NullBumpBarStatus = new BumpBarStatus();

        private static readonly Task<BumpBarStatus> ResolvedTask = TaskEx.FromResult(NullBumpBarStatus);

        /// <summary>
        /// Set by MEF composition; it must be in place before OpenDevice, which dereferences it.
        /// </summary>
        [Import] public ILogger Logger { get; set; }

        public override void OpenDevice()
        {
            Logger.WriteDebug("Null object for BumpBar, without any functionality, has been loaded");
        }
    }
}
