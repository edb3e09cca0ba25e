namespace BribeRix.Hydra.NewPOS6Publisher
{
	/// <summary>
	/// The TLDMessage class
	/// </summary>
	public class TLDMessage
	{
		/// <summary>
		/// The message source
		/// </summary>
		public readonly string Source;

		/// <summary>
		/// The message
		/// </summary>
		public readonly string Message;

		/// <summary>
		/// Initializes a new instance of the TLDMessage class
		/// </summary>
		/// <param name="source"></param>
		/// <param name="message"></param>
		public TLDMessage(string source, string message)
		{
			Source = source;
			Message = message;
		}

		public override string ToString()
		{
			return string.Format("Source: {0}, Message: {1}", Source, Message);
		}
	}
}
