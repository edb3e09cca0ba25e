using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.FileSync.Messages
{
	/// <summary>
	/// Asks the other instances to announce the files they watch to InstanceName.
	/// </summary>
	[Serializable]
	public class FileSyncCatchUpMessage : MessageBase
	{
		public static readonly string DefaultTopic = "FileSyncCatchUp";

		public FileSyncCatchUpMessage()
			: base(DefaultTopic)
		{
		}

		public string InstanceName { get; set; }
	}
}
