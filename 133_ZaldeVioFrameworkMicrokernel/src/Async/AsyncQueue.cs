/*
 * Pairs a Queue<T> with an AsyncAutoResetEventSingle so that a consumer can await items. Enqueue
 * adds an item under the queue lock and sets the event. TryDequeueAsync takes an item at once if
 * one is present; otherwise it awaits the event, tries once more, and returns a DequeueResult
 * whose Success is false when the queue is still empty. Because the event admits a single waiter,
 * only one TryDequeueAsync call may wait at a time. CompleteAdding sets the event and Dispose
 * disposes it, and either one releases that waiter with nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Runtime.CompilerServices;

namespace ZaldeVio.Framework.Microkernel.Async
{
	public class AsyncQueue<T> : IDisposable
	{
		public bool IsAddingCompleted { get; private set; }
		/// <summary>
		/// True only once adding is closed and every queued item has been taken.
		/// </summary>
		public bool IsCompleted => IsAddingCompleted && _queue.Count == 0;

		private readonly AsyncAutoResetEventSingle _event = new AsyncAutoResetEventSingle();
		private readonly Queue<T> _queue = new Queue<T>();
		private bool _disposed;

		public int Count => _queue.Count;

		public void Enqueue(T item)
		{
			ThrowIfDisposed();

			if (IsAddingCompleted)
			{
				throw new InvalidOperationException("This AsyncQueue<T> has been marked as completed for additions");
			}

			lock (_queue)
			{
				_queue.Enqueue(item);
				// Signals do not accumulate, so several items can stand behind one signal; the
				// fast path in TryDequeueAsync drains them.
				_event.Set();
			}
		}

		public async Task<DequeueResult> TryDequeueAsync(TimeSpan? maxWaitTime = null)
		{
			ThrowIfDisposed();

			// Fast path, if there's data on the queue, return it
			lock (_queue)
			{
				if (_queue.Count > 0)
				{
					var item = _queue.Dequeue();
					return new DequeueResult(true, item);
				}
			}

			// Wait for a signal
			await _event.WaitAsync(maxWaitTime);

			// If we were awoken by a signal, there should be an item on the queue.
			lock (_queue)
			{
				// The awaited bool is ignored, and success depends only on whether an item is
				// there now, so a timeout, CompleteAdding or Dispose on an empty queue all give a
				// false result.
				if (_queue.Count > 0)
				{
					var item = _queue.Dequeue();
					return new DequeueResult(true, item);
				}
			}

			// It's possible that a thread awoke us and dequeued the data, therefore we return false;
			return new DequeueResult(false, default(T));
		}

		public bool TryDequeue(out T item)
		{
			ThrowIfDisposed();

			lock (_queue)
			{
				if (_queue.Count > 0)
				{
					item = _queue.Dequeue();
					return true;
				}
			}

			item = default(T);
			return false;
		}

		/// <summary>
		/// As an iterator, this removes nothing until enumeration starts; it then takes up to
		/// quantity items under one lock and yields them after the lock is released.
		/// </summary>
		public IEnumerable<T> DequeueMany(int quantity)
		{
			ThrowIfDisposed();

			var items = new List<T>();
			lock (_queue)
			{
				if (quantity <= 0 || Count <= 0)
				{
					yield break;
				}

				if (Count < quantity)
				{
					// Example: a quantity of 10 with 3 items queued takes all 3.
					quantity = Count;
				}

				for (var i = 0; i < quantity; i++)
				{
					items.Add(_queue.Dequeue());
				}
			}

			foreach (var item in items)
			{
				yield return item;
			}
		}

		public void CompleteAdding()
		{
			IsAddingCompleted = true;
			_event.Set();
		}

		public void Dispose()
		{
			_disposed = true;
			IsAddingCompleted = true;
			lock (_queue)
			{
				_queue.Clear();
				_event.Dispose();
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
		/// Item is default(T) whenever Success is false.
		/// </summary>
		public struct DequeueResult
		{
			private readonly bool _success;
			private readonly T _item;

			public bool Success => _success;

			public T Item => _item;

			public DequeueResult(bool success, T item)
			{
				_success = success;
				_item = item;
			}
		}
	}
}
