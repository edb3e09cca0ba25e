/*
 * Card reader driver with no behaviour: every asynchronous operation returns the same completed
 * task holding one empty status, and opening only logs.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.CardReader.Models;
using System.Threading.Tasks;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Contracts.CardReader
{
    public class NullCardReaderDriver : CardReaderDriverBase
    {
        private static readonly CardReaderStatus NullCardReaderStatusStatus = new CardReaderStatus();
        /// <summary>
        /// Built once per type, so all instances and calls share this task and status object;
        /// changing that status affects every later result.
        /// </summary>
        private static readonly Task<CardReaderStatus> ResolvedTask = TaskEx.FromResult(NullCardReaderStatusStatus);
        
        [Import]
        internal ILogger Logger { get; set; }

        public override void OpenDevice()
        {
            // Logger comes from a MEF import, so the instance must be composed before OpenDevice
            // is called.
            Logger.WriteDebug("Null Object for Card Reader, without any functionality, has been loaded.");
        }

        public override Task<CardReaderStatus> ReadCardDataAsync()
        {
            return ResolvedTask;
        }

        public override Task<CardReaderStatus> FinalizeReadCardDataAsync()
        {
            return ResolvedTask;
        }

        public override Task<CardReaderStatus> GetStatusAsync()
        {
            return ResolvedTask;
        }
    }
}
