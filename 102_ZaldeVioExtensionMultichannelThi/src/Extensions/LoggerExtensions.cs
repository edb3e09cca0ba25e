/*
 * Wraps a synchronous or asynchronous call so that any exception is written to the debug log with
 * a message and then rethrown.
 */
using System;
using System.Threading.Tasks;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class LoggerExtensions
    {
        public static T LogIfThrows<T>(this ILogger logger, Func<T> function, string message)
        {
            try
            {
                return function.Invoke();
            }
            catch (Exception throwable)
            {
                logger.WriteDebug(message, throwable);
                // A bare throw keeps the original stack trace, so the caller still sees the same
                // exception.
                throw;
            }
        }

        public static async Task<T> LogIfThrows<T>(this ILogger logger, Func<Task<T>> function, string message)
        {
            try
            {
                // Awaiting inside the try means faults raised by the task itself are logged, not
                // only errors thrown while starting it.
                return await function.Invoke();
            }
            catch (Exception throwable)
            {
                logger.WriteDebug(message, throwable);
                throw;
            }
        }
    }
}
