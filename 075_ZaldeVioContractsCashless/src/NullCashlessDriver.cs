using System;


using System.ComponentModel.Composition;
using System.Threading.Tasks;

using ZaldeVio.Contracts.Cashless.Models;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Contracts.Cashless
{
    /// <summary>
    /// This is a "Null Object", meaning that its neutral with regards to behavior and value.
    /// Calling any functionality of this NullObject will do nothing. That is its behavior!
    /// 
    /// Calling <see cref="SendCommandAsync"/> will return <see cref="NullCashlessStatus"/>
    /// because by definition it contains nothing.
    /// 
    /// </summary>
    public class NullCashlessDriver : CashlessDriverBase
    {
        /// <summary>
        /// One shared empty response, with Response left null, is returned for every command.
        /// </summary>
        private static readonly CashlessResponse NullCashlessStatus = new CashlessResponse();
        /// <summary>
        /// The completed task is built once and reused, so each call allocates nothing; TaskEx
        /// comes from Microsoft.Bcl.Async because .NET 4.0 lacks Task.FromResult.
        /// </summary>
        private static readonly Task<CashlessResponse> ResolvedTask = TaskEx.FromResult(NullCashlessStatus);

        /// <summary>
        /// Logger is filled by MEF composition, so OpenDevice throws if the driver is created
        /// without it.
        /// </summary>
        [Import]
        public ILogger Logger { get; set; }

        public override void OpenDevice()
        {
            Logger.WriteDebug("Null object for Cashless, without any functionality, has been loaded");
        }

        /// <summary>
        /// Command and data are ignored; callers always get an already completed task.
        /// </summary>
        public override Task<CashlessResponse> SendCommandAsync(string command, string commandData)
        {
            return ResolvedTask;
        }
    }

}
