using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.LineDisplay.Messages
{
	/// <summary>
	/// Every line display message is published under the same topic and told apart by SubTopic.
	/// </summary>
	public class LineDisplayMessageBase : MessageBase
	{
		public const string LineDisplayTopic = "LineDisplay";

		/// <summary>
		/// Constructor is protected, so only subclasses create messages; logicalName may be null.
		/// </summary>
		protected LineDisplayMessageBase(string nodeName, string subTopic, string logicalName = null)
			: base(LineDisplayTopic)
		{
			// Null, empty or whitespace subTopic or nodeName throws ArgumentException before any
			// property is set.
			if (string.IsNullOrWhiteSpace(subTopic))
				throw new ArgumentException("The parameter subTopic must be specified.", "subTopic");

			if (string.IsNullOrWhiteSpace(nodeName))
				throw new ArgumentException("The parameter nodeName must be specified.", "nodeName");

			NodeName = nodeName;
			SubTopic = subTopic;
			LogicalName = logicalName;
		}

		/// <summary>
		/// The Name of the node generating the message
		/// </summary>
		public string NodeName { get; set; }
		/// <summary>
		/// The Logical Name of the Device (optional)
		/// </summary>
		public string LogicalName { get; set; }
		/// <summary>
		/// The SubTopic of the LineDisplayMessage.
		/// </summary>
		public string SubTopic { get; set; }
	}
}
