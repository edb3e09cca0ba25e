/*
 * Runs an action repeatedly in a background async loop, waiting a fixed interval between runs
 * until the context is disposed. The constructor starts the loop at once, and Dispose cancels the
 * token so the pending delay ends the loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZaldeVio.Plugin.Np6Integrator.Helpers
{
    internal class ContinuouslyExecuteActionContext : IDisposable
    {
        #region Fields

        /// <summary>
        /// Swapped to null in Dispose, so cancellation and disposal happen at most once.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        #endregion

        #region Constructors

        public ContinuouslyExecuteActionContext(Action action, TimeSpan interval)
        {
            _cancellationTokenSource = new CancellationTokenSource();
            RunAsync(action, interval, _cancellationTokenSource.Token);
        }

        #endregion

        #region Methods

        private static async void RunAsync(Action action, TimeSpan interval, CancellationToken token)
        {
            // Yielding returns control to the constructor before the first action runs.
            await TaskEx.Yield();
            do
            {
                try
                {
                    // Exceptions thrown by the action are swallowed, so one failing run does not
                    // stop the loop.
                    action();
                }
                catch
                {
                }

                try
                {
                    await TaskEx.Delay(interval, token);
                }
                catch (TaskCanceledException)
                {
                    // Cancellation during the delay surfaces as TaskCanceledException and ends the
                    // loop.
                    break;
                }
            } while (!token.IsCancellationRequested);

        }

        public void Dispose()
        {
            // Exchange ensures that repeated or concurrent Dispose calls cancel the source only
            // once.
            var cancellationTokenSource = Interlocked.Exchange(ref _cancellationTokenSource, null);
            if (cancellationTokenSource == null) return;
            cancellationTokenSource.Cancel();
            cancellationTokenSource.Dispose();
        }

        #endregion
    }
}
