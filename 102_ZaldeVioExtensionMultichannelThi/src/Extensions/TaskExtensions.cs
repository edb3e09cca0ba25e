/*
 * Waits for a task to finish and returns its result, or its AggregateException, through out
 * parameters instead of throwing.
 */
using System;
using System.Threading.Tasks;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class TaskExtensions
    {
        public static bool TryGetResult<T>(this Task<T> task, out T result, out AggregateException aggregateException)
        {
            try
            {
                // Reading Result blocks the calling thread; a faulted or cancelled task goes to
                // the catch, which sets result to default.
                result = task.Result;
                aggregateException = null;
                return true;
            }
            catch (AggregateException throwable)
            {
                aggregateException = throwable;
                result = default(T);
                return false;
            }
        }
    }
}
