using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.FileSync.Enum;

namespace ZaldeVio.Contracts.FileSync.Model
{
	/// <summary>
	/// One file's action; LastWriteTimeUtc is null when the file is missing at the sender.
	/// </summary>
	[Serializable]
	[DataContract]
	public class FileSyncNotificationInfo
	{
		[DataMember]
		public string FilePath { get; set; }

		[DataMember]
		public FileSyncActions Action { get; set; }

		[DataMember]
		public DateTime? LastWriteTimeUtc { get; set; }
	}
}
