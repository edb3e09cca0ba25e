using System;
using System.Threading;

namespace ZaldeVio.Framework.Utils
{
	/// <summary>
	/// Value can be changed through TrySet until TryCloseWith succeeds once. After that it is
	/// fixed.
	/// </summary>
	[Serializable]
	internal sealed class LateReadOnly<T>
	{
		public T Value { get; private set; }

		private int _closed = 0;

		public static implicit operator LateReadOnly<T>(T value) => new LateReadOnly<T>
			{
				Value = value
			};

		public static implicit operator T(LateReadOnly<T> lateReadOnly) => lateReadOnly.Value;

		public bool TrySet(T value)
		{
			// A CompareExchange of 0 with 0 acts as an atomic read of the closed flag. The lock
			// makes the check and the following write a single step.
			lock (this)
			{
				if (Interlocked.CompareExchange(ref _closed, 0, 0) != 0) return false;
				Value = value;
				return true;
			}
		}

		public bool TryCloseWith(T value)
		{
			// Only the first caller flips the flag from 0 to 1 and writes its value. Every later
			// call returns false.
			lock (this)
			{
				if (Interlocked.CompareExchange(ref _closed, 1, 0) == 1) return false;
				Value = value;
				return true;
			}
		}
	}
}
