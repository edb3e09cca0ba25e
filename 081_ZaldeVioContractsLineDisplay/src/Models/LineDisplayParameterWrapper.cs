namespace ZaldeVio.Contracts.LineDisplay.Models
{
	// class to wrap a string array into a single object that can be serialized.
	public class LineDisplayParameterWrapper
	{
		/// <summary>
		/// A caller sets either Lines or BinaryLines; both travel in one body object.
		/// </summary>
		public string[] Lines { get; set; }
		public byte[][] BinaryLines { get; set; }
		public MarqueeType MarqueeType { get; set; }
	}
}
