/*
 * Wraps calls into the document database so that any exception also faults a one-shot monitor task
 * that other code can watch. Each RavenCall variant runs the delegate, passes a caught exception
 * to HandleException and rethrows it. A concurrency exception from the library is replaced by the
 * framework's own ConcurrencyException instead. The monitor completes only once: the first fault
 * or the first ResolveExceptionMonitoring call wins, and later ones are ignored.
 */
using System;
using System.Threading.Tasks;
using ConcurrencyException = ZaldeVio.Framework.Exceptions.Persistence.ConcurrencyException;
using RavenConcurrencyException = Raven.Abstractions.Exceptions.ConcurrencyException;

namespace ZaldeVio.Framework.Persistence
{
    public class DocumentSessionWrapperBase
    {
        /// <summary>
        /// The byte result carries no meaning; only whether the task completes or faults matters.
        /// </summary>
        private readonly TaskCompletionSource<byte> _monitorTaskCompletionSource = new TaskCompletionSource<byte>();

        internal Task StartExceptionMonitoringAsync()
        {
            return _monitorTaskCompletionSource.Task;
        }

        protected void ResolveExceptionMonitoring()
        {
            _monitorTaskCompletionSource.TrySetResult(0);
        }

        protected void RavenCall(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        protected T RavenCallFunc<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        protected async Task RavenCallAsync(Func<Task> action)
        {
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        protected async Task<T> RavenCallFuncAsync<T>(Func<Task<T>> action)
        {
            try
            {
                return await action();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        private void HandleException(Exception ex)
        {
            // The fault is recorded first, so watchers see the original library exception even
            // when it is converted below.
            _monitorTaskCompletionSource.TrySetException(ex);
            if (ex is RavenConcurrencyException)
                throw new ConcurrencyException(ex.Message, ex);
        }
    }
}
