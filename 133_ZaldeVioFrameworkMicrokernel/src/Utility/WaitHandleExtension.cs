using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZaldeVio.Framework.Microkernel.Utility
{
    internal static class WaitHandleExtension
    {
        public static Task<bool> WaitOneAsync(this WaitHandle waitHandle, TimeSpan maxWaitTime)
        {
            return WaitOneAsync(waitHandle, maxWaitTime, CancellationToken.None);
        }

        public static Task<bool> WaitOneAsync(
            this WaitHandle waitHandle, TimeSpan maxWaitTime, CancellationToken cancellationToken)
        {
            if (waitHandle == null)
                throw new ArgumentNullException("waitHandle");

            // A zero-timeout probe returns at once when the handle is already signalled, with no
            // thread-pool registration.
            if (waitHandle.WaitOne(0))
                return TaskEx.FromResult(true);

            // A token canceled beforehand gives false rather than a canceled task.
            if (cancellationToken.IsCancellationRequested)
                return TaskEx.FromResult(false);

            var taskCompletionSource = new TaskCompletionSource<bool>();
            var waitHandleRegistration = ThreadPool.RegisterWaitForSingleObject(
                waitHandle, (state, timedOut) => taskCompletionSource.TrySetResult(!timedOut), null, maxWaitTime, true);
            // A second wait on the token's handle resolves the task with false on cancellation; -1
            // never times out.
            var cancellationHandleRegistration = ThreadPool.RegisterWaitForSingleObject(
                cancellationToken.WaitHandle, (state, timedOut) => taskCompletionSource.TrySetResult(false), null, -1, true);
            // Both registrations are released once the task finishes, however it finished.
            taskCompletionSource.Task.ContinueWith(task =>
                {
                    waitHandleRegistration.Unregister(null);
                    cancellationHandleRegistration.Unregister(null);
                });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Waits for one of the specified <see cref="WaitHandle"/> object to receive
        /// a signal or <paramref name="timeout"/> expires.
        /// </summary>
        /// <param name="waitHandles">
        /// <see cref="WaitHandle"/> object instances to wait on.
        /// </param>
        /// <param name="timeout">
        /// <see cref="TimeSpan"/> instance with the maximum wait time.
        /// </param>
        /// <returns>
        /// <c>true</c> when one of the specified <see cref="WaitHandle"/> receive a signal,
        /// <c>false</c> when <paramref name="timeout"/> elapses.
        /// </returns>
        public static bool WaitAny(
            this WaitHandle[] waitHandles, TimeSpan timeout)
        {
            // WaitAny returns the signalled index, or WaitTimeout when the time runs out.
            return
                WaitHandle.WaitAny(waitHandles, timeout) != WaitHandle.WaitTimeout;
        }
    }
}
