using System;
using System.Threading;
using System.Threading.Tasks;
using ZaldeVio.Framework.Microkernel.Exceptions;


namespace ZaldeVio.Framework.Microkernel.Utility
{
    /// <summary>
    /// Provides operations and variables related to <see cref="Task"/>.
    /// </summary>
    public static class TaskExtensions
    {
        private static readonly CancellationToken NoCancellation = CancellationToken.None;
        private static readonly TaskScheduler ScheduleOnThreadPool = TaskScheduler.Default;
        /// <summary>
        /// -1 ms is Timeout.Infinite; it is the timer period (fire once) and, as a timeout, means
        /// never time out.
        /// </summary>
        private static readonly TimeSpan Infinite = TimeSpan.FromMilliseconds(-1);
        private const TaskContinuationOptions RunOnSameThread = TaskContinuationOptions.ExecuteSynchronously;

        /// <summary>
        /// <para>Creates a <see cref="Task"/> that completes after <paramref name="task"/> completion or <paramref name="timeout"/>.</para>
        /// <para>The returned task must be <see cref="Task"/> because of contravariance.</para>
        /// </summary>
        /// <param name="task"><see cref="Task"/>.</param>
        /// <param name="timeout">A timeout.</param>
        /// <returns></returns>
        public static Task TimeoutAfter(this Task task, TimeSpan timeout)
        {
            // Already completed tasks and infinite timeouts need no proxy; the task is returned as
            // is.
            if (task.IsCompletedOrWillNotCompleteWithin(timeout))
                return task;

            var proxy = new TaskCompletionSource<object>();

            // Whichever of completion and timer comes first wins; the Try* calls make the later
            // one a no-op.
            task.ContinueWith(
            completed => proxy.Resolve<object>(completed),
            NoCancellation,
            RunOnSameThread,
            ScheduleOnThreadPool);

            // The timer fires once after the timeout and faults the proxy with
            // TaskTimeoutException.
            var timer = new Timer(
                state => proxy.TrySetException(new TaskTimeoutException(timeout)),
                state: null,
                dueTime: timeout,
                period: Infinite);

            // Disposing the timer on any outcome also keeps it alive until then, since the
            // continuation holds a reference.
            proxy.Task.ContinueWith(
                completed => timer.Dispose(),
                NoCancellation,
                RunOnSameThread,
                ScheduleOnThreadPool);

            return proxy.Task;
        }

        /// <summary>
        /// Creates a <see cref="Task"/> that completes after <paramref name="task"/> completion or <paramref name="timeout"/>.
        /// </summary>
        /// <typeparam name="T">The return value of the <see cref="Task"/>.</typeparam>
        /// <param name="task"><see cref="Task"/>.</param>
        /// <param name="timeout">A timeout.</param>
        /// <returns></returns>
        public static Task<T> TimeoutAfter<T>(this Task<T> task, TimeSpan timeout)
        {
            // The typed overload builds on the untyped one and then restores the result type.
            if (task.IsCompletedOrWillNotCompleteWithin(timeout))
                return task;

            var proxy = new TaskCompletionSource<T>();

            ((Task) task).TimeoutAfter(timeout).ContinueWith(
                completed => proxy.Resolve<T>(task.IsCompleted ? task : completed),
                NoCancellation,
                RunOnSameThread,
                ScheduleOnThreadPool);

            return proxy.Task;
        }

        /// <summary>
        /// <para>
        /// The transformation of <paramref name="action"/> to an asynchronous task which
        /// will run on the thread pool and complete after invoking its content.
        /// </para>
        /// <para>
        /// If <paramref name="action"/> raise an exception the returned <see cref="Task"/> status
        /// is <see cref="TaskStatus.Faulted"/>.
        /// </para>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="action">The reference to an <see cref="Action{T}"/>.</param>
        /// <param name="argument">The given argument to <paramref name="action"/> when it's invoked.</param>
        /// <returns>A <see cref="Task"/> that represents the given <paramref name="action"/>.</returns>
        public static Task AsTask<T>(this Action<T> action, T argument)
        {
            // Exceptions thrown by the action fault the returned task and are not rethrown.
            return TaskEx.Run(() => action(argument));
        }

        /// <summary>
        /// Copies a completed task's outcome onto the proxy: canceled, result (default(T) for an
        /// untyped task) or exceptions.
        /// </summary>
        private static bool Resolve<T>(this TaskCompletionSource<T> proxy, Task completed)
        {
            if (completed.IsCanceled)
                return proxy.TrySetCanceled();

            if (completed.IsFaulted == false)
                return proxy.TrySetResult(completed is Task<T>
                                              ? ((Task<T>) completed).Result
                                              : default(T));

            var exception = completed.ExtractException();

            var aggregated = exception as AggregateException;

            // Unwraps aggregate exceptions so the proxy's AggregateException does not nest another
            // one.
            if (aggregated != null)
                return proxy.TrySetException(aggregated.InnerExceptions);

            return proxy.TrySetException(exception);
        }

        private static Exception ExtractException(this Task completed)
        {
            var aggregated = completed.Exception;

            // A faulted task with no Exception gets a TaskFaultedWithoutExceptionException so the
            // proxy still faults.
            return aggregated == null
                       ? new TaskFaultedWithoutExceptionException()
                       : aggregated.GetBaseException();
        }

        private static bool IsCompletedOrWillNotCompleteWithin(this IAsyncResult task, TimeSpan timeout)
        {
            return task.IsCompleted || timeout == Infinite;
        }
    }
}
