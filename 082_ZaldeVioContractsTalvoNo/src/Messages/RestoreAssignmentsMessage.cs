/*
 * Pub-sub message with no payload; only its topic, which matches DefaultTopic, carries meaning.
 */
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
	public class RestoreAssignmentsMessage : MessageBase
	{
		public const string DefaultTopic = "RestoreAssignmentsMessage";

		public RestoreAssignmentsMessage() : base ("RestoreAssignmentsMessage")
		{
			
		}
	}
}
