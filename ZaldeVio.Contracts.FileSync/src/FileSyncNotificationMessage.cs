using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.FileSync.Model;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.FileSync.Messages
{
	/// <summary>
	/// File actions sent by OriginInstanceName; a null or empty DestinationInstanceName is for every instance.
	/// </summary>
	[Serializable]
	public class FileSyncNotificationMessage : MessageBase
	{
		public static readonly string DefaultTopic = "FileSyncNotification";

		public FileSyncNotificationMessage()
			: base(DefaultTopic)
		{
		}

		public string OriginInstanceName { get; set; }

		public string DestinationInstanceName { get; set; }

		public IEnumerable<FileSyncNotificationInfo> Infos { get; set; }
	}
}
