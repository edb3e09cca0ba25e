/*
 * Provides an awaitable auto-reset signal that allows at most one waiter at a time. WaitAsync
 * either consumes a pending signal and returns an already-completed true task, or creates a
 * pending task. That task is completed with true by Set, with false by the timer once the optional
 * timeout expires, or with false by Dispose. When Set finds no waiter it only latches _signaled,
 * so the next wait returns at once, and repeated Sets before that wait count as one. WaitAsync,
 * Set and OnTimeout share the pending wait and the flag under _lock.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZaldeVio.Framework.Microkernel.Async
{
	public class AsyncAutoResetEventSingle : IDisposable
	{
		/// <summary>
		/// Minus one millisecond is the infinite period for Timer.Change, so a timeout fires once
		/// and does not repeat.
		/// </summary>
		private static readonly TimeSpan NotPeriodic = TimeSpan.FromMilliseconds(-1);
		/// <summary>
		/// One cached, already-completed task is returned to every wait that finds the event
		/// signaled.
		/// </summary>
		private static readonly Task<bool> Completed = TaskEx.FromResult(true);

		private readonly Timer _timer;

		/// <summary>
		///     Task completion source for waiting clients.
		/// </summary>
		private TaskCompletionSource<bool> _currentWait;

		/// <summary>
		///     Task of client waiting.
		/// </summary>
		private Task<bool> _currentTask;

		/// <summary>
		///     Indicates whether the event is signaled.
		/// </summary>
		private bool _signaled;

		/// <summary>
		///     Indicates this event has been disposed.
		/// </summary>
		private bool _disposed;

		private readonly object _lock = new object();

		public AsyncAutoResetEventSingle(bool initialState = false)
		{
			_timer = new Timer(OnTimeout);
			_signaled = initialState;
		}

		public Task<bool> WaitAsync(TimeSpan? maxWaitTime = null)
		{
			ThrowIfDisposed();

			lock (_lock)
			{
				if (_signaled)
				{
					_signaled = false;
					return Completed;
				}

				// A TaskCompletionSource task stays WaitingForActivation until it is completed, so
				// a second wait is rejected while the first is still pending.
				if (_currentTask != null && _currentTask.Status == TaskStatus.WaitingForActivation)
				{
					throw new InvalidOperationException("Only a single thread can wait on an AsyncAutoResetEvent at a time");
				}

				_currentWait = new TaskCompletionSource<bool>();
				_currentTask = _currentWait.Task;

				if (maxWaitTime != null)
				{
					_timer.Change(maxWaitTime.Value, NotPeriodic);
				}
				else
				{
					// Disarms any timeout left armed by an earlier wait, so it cannot complete
					// this untimed wait with false.
					_timer.Change(-1, -1);
				}

				return _currentTask;
			}
		}

		public void Set()
		{
			ThrowIfDisposed();

			TaskCompletionSource<bool> toRelease = null;

			lock (_lock)
			{
				if (_currentWait != null)
				{
					toRelease = _currentWait;
					// Clearing the field under the lock lets only one of Set and OnTimeout take
					// this waiter.
					_currentWait = null;
				}
				else if (!_signaled)
				{
					_signaled = true;
				}
			}

			// The task is completed outside the lock, so continuations that run synchronously do
			// not execute while _lock is held.
			if (toRelease != null)
			{
				toRelease.TrySetResult(true);
			}
		}

		public void Dispose()
		{
			if (_disposed)
			{
				return;
			}

			_disposed = true;
			_timer.Dispose();

			var toCancel = _currentWait;
			if (toCancel != null)
			{
				toCancel.TrySetResult(false);
			}
		}

		private void ThrowIfDisposed()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException("This AsyncAutoResetEvent has been disposed");
			}
		}

		/// <summary>
		/// Timer callback that detaches the pending wait under the lock and completes it with
		/// false; if Set already took the wait, it does nothing.
		/// </summary>
		private void OnTimeout(object state)
		{
			TaskCompletionSource<bool> toCancel;
			lock (_lock)
			{
				toCancel = _currentWait;
				_currentWait = null;
			}
			if (toCancel != null)
			{
				toCancel.TrySetResult(false);
			}
		}
	}
}
