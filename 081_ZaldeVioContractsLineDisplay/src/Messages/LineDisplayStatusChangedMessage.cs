/*
 * Pub/sub message announcing a LineDisplay status change under the LineDisplay topic with a fixed
 * subtopic.
 */
using ZaldeVio.Contracts.LineDisplay.Models;

namespace ZaldeVio.Contracts.LineDisplay.Messages
{
	public class LineDisplayStatusChangedMessage : LineDisplayMessageBase
	{
		public const string Subtopic = "LineDisplayStatusChanged";

		/// <summary>
		/// A blank nodeName makes the base constructor throw ArgumentException.
		/// </summary>
		public LineDisplayStatusChangedMessage(string nodeName, string logicalName = null)
			: base(nodeName, Subtopic, logicalName)
		{
		}

		/// <summary>
		/// Status of the Line Display
		/// </summary>
		public LineDisplayStatus Status { get; set; }
	}
}
