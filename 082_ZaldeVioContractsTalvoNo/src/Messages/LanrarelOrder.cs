using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
	/// <summary>
	/// This is Specific to lanrarel, typically just to remove dups
	/// </summary>
	[Serializable]
	public class LanrarelOrder
	{
		/// <summary>
		/// Only PosSource and Major are marked as data members; the other properties are not.
		/// </summary>
		[DataMember]
		public string PosSource;
		[DataMember]
		public string Major;
		public int Pod { get; set; }
		public string RecalledSource { get; set; }
		public int RemPod { get; set; }
		public int TrackSaleStatus { get; set; }
	}
}
