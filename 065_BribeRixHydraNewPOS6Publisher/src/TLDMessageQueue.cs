using System.Collections.Generic;
using System.Threading;

namespace BribeRix.Hydra.NewPOS6Publisher
{
	/// <summary>
	/// The TLDMessageQueue class
	/// </summary>
	public class TLDMessageQueue : Queue<TLDMessage>
	{
		/// <summary>
		/// The thread-safe signal object
		/// </summary>
		public readonly Semaphore Signal = new Semaphore(0, int.MaxValue);

		/// <summary>
		/// Initializes a new instance of the TLDMessageQueue class.
		/// </summary>
		public TLDMessageQueue()
			: base()
		{
		}
	}
}
