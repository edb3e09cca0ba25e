/*
 * Defines the failover message types and the event-args types built from them. Each message sets
 * its topic to a fixed DefaultTopic string and records the instance name. The constructor stamps
 * the current UTC time, so the time is when the message was created, not when it was received.
 * Each demoted, demoting, promoted and promoting message has a matching EventArgs class with an
 * implicit conversion that copies its fields across. This lets a received message be passed
 * straight to an event handler. PromoteResponse and DemoteResponse are result objects with Success
 * and Message, created through their static success or failure factories.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Framework.InternalServices.Failover
{
	[Serializable]
	public class InstanceDemotedEventArgs : EventArgs
	{
		public string InstanceName { get; set; }
		public DateTime DemotedAt { get; set; }

		/// <summary>
		/// Copies both fields from the message; a null message throws NullReferenceException when
		/// its properties are read.
		/// </summary>
		public static implicit operator InstanceDemotedEventArgs(InstanceDemotedMessage message)
		{
			return new InstanceDemotedEventArgs
			{
				DemotedAt = message.DemotedAt,
				InstanceName = message.InstanceName,
			};
		}
	}

	public class InstanceDemotedMessage : MessageBase
	{
		public const string DefaultTopic = "InstanceDemotedMessage";

		public InstanceDemotedMessage(string instanceName) : base(DefaultTopic)
		{
			InstanceName = instanceName;
			// UtcNow avoids local time-zone and daylight-saving shifts when timestamps from
			// different machines are compared.
			DemotedAt = DateTime.UtcNow;
		}

		public string InstanceName { get; set; }
		public DateTime DemotedAt { get; set; }
	}

	[Serializable]
	public class InstanceDemotingEventArgs : EventArgs
	{
		public string InstanceName { get; set; }
		public DateTime DemotingStartedAt { get; set; }

		public static implicit operator InstanceDemotingEventArgs(InstanceDemotingMessage message)
		{
			return new InstanceDemotingEventArgs
			{
				InstanceName = message.InstanceName,
				DemotingStartedAt = message.DemotingStartedAt,
			};
		}
	}

	[Serializable]
	public class InstancePromotedEventArgs : EventArgs
	{
		public string InstanceName { get; set; }
		public DateTime PromotedAt { get; set; }
		public PromoteResponse PromoteResponse { get; set; }

		/// <summary>
		/// The PromoteResponse reference is shared, not cloned, so a change made through the event
		/// args is also visible through the message.
		/// </summary>
		public static implicit operator InstancePromotedEventArgs(InstancePromotedMessage message)
		{
			return new InstancePromotedEventArgs
			{
				PromotedAt = message.PromotedAt,
				InstanceName = message.InstanceName,
				PromoteResponse = message.PromoteResponse
			};
		}
	}

	[Serializable]
	public class InstancePromotingEventArgs : EventArgs
	{
		public string InstanceName { get; set; }
		public DateTime PromotingStartedAt { get; set; }

		public static implicit operator InstancePromotingEventArgs(InstancePromotingMessage message)
		{
			return new InstancePromotingEventArgs
			{
				InstanceName = message.InstanceName,
				PromotingStartedAt = message.PromotingStartedAt
			};
		}
	}

	public class InstancePromotingMessage : MessageBase
	{
		public const string DefaultTopic = "InstancePromotingMessage";

		public InstancePromotingMessage(string instanceName) : base(DefaultTopic)
		{
			InstanceName = instanceName;
			PromotingStartedAt = DateTime.UtcNow;
		}

		public string InstanceName { get; set; }
		public DateTime PromotingStartedAt { get; set; }
	}

	public class InstancePromotedMessage : MessageBase
	{
		public const string DefaultTopic = "InstancePromotedMessage";

		/// <summary>
		/// The response is stored as given and may be null; PromotedAt is stamped only after the
		/// name and response are assigned.
		/// </summary>
		public InstancePromotedMessage(string instanceName, PromoteResponse response) : base(DefaultTopic)
		{
			InstanceName = instanceName;
			PromoteResponse = response;
			PromotedAt = DateTime.UtcNow;
		}

		public string InstanceName { get; set; }
		public DateTime PromotedAt { get; set; }
		public PromoteResponse PromoteResponse { get; set; }
	}

	public class InstanceDemotingMessage : MessageBase
	{
		public const string DefaultTopic = "InstanceDemotingMessage";

		public InstanceDemotingMessage(string instanceName) : base(DefaultTopic)
		{
			InstanceName = instanceName;
			DemotingStartedAt = DateTime.UtcNow;
		}

		public string InstanceName { get; set; }
		public DateTime DemotingStartedAt { get; set; }
	}

	/// <summary>
	/// No conversion operator exists here, so callers set the current and previous PromotedInstance
	/// directly; either may be left null.
	/// </summary>
	[Serializable]
	public class PromotedInstanceChangedEventArgs : EventArgs
	{
		public PromotedInstance CurrentPromotedInstance { get; set; }
		public PromotedInstance PreviousPromotedInstance { get; set; }
	}

	/// <summary>
	/// Only the two DataMember properties are written by DataContractSerializer; the static
	/// factories are the intended way to build success or failure results.
	/// </summary>
	[Serializable]
	[DataContract]
	public class PromoteResponse
	{
		[DataMember]
		public bool Success { get; set; }

		[DataMember]
		public string Message { get; set; }

		public static PromoteResponse CreateSuccessResponse(string message)
		{
			return new PromoteResponse
			{
				Success = true,
				Message = message
			};
		}

		public static PromoteResponse CreateFailureResponse(string message)
		{
			return new PromoteResponse
			{
				Success = false,
				Message = message
			};
		}
	}


	/// <summary>
	/// Same shape as PromoteResponse, so both kinds of result serialize to the same two members,
	/// Success and Message.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DemoteResponse
	{
		[DataMember]
		public bool Success { get; set; }

		[DataMember]
		public string Message { get; set; }

		public static DemoteResponse CreateSuccessResponse(string message)
		{
			return new DemoteResponse
			{
				Success = true,
				Message = message
			};
		}

		public static DemoteResponse CreateFailureResponse(string message)
		{
			return new DemoteResponse
			{
				Success = false,
				Message = message
			};
		}
	}


}
