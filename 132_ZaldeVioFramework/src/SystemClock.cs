/*
 * Exposes the machine's local and UTC clock through IClock, both as a composition export and as a
 * shared static instance.
 */
using System;
using System.ComponentModel.Composition;

namespace ZaldeVio.Framework
{
	[Export(typeof(IClock))]
	public class SystemClock : IClock
	{
		public static readonly IClock Instance = new SystemClock();

		public DateTime Now   => DateTime.Now;
		public DateTime Today => DateTime.Today;
		public DateTime UtcNow => DateTime.UtcNow;
	}
}
