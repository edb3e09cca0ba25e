using System;

namespace BribeRix.Hydra.NewPOS6Publisher
{
	/// <summary>
	/// The TLDMessageEventArgs class
	/// </summary>
	public class TLDMessageEventArgs : EventArgs
	{
		/// <summary>
		/// The TLD Message
		/// </summary>
		public readonly TLDMessage Message;

		/// <summary>
		/// Initializes a new instance of the TLDMessageEventArgs class
		/// </summary>
		/// <param name="message"></param>
		public TLDMessageEventArgs(TLDMessage message)
		{
			// Message may be null; see TLDInterface.Main.
			Message = message;
		}
	}
}
