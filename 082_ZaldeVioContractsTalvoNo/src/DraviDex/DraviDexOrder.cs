using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.DraviDex
{
	/// <summary>
	/// Shares the GrillCommand contract and XML root name with DraviDexCommandMessage, so the two
	/// must not be confused on the wire.
	/// </summary>
	[DataContract(Name = "GrillCommand")]
	[XmlRoot(ElementName = "GrillCommand"), Serializable]
	public class DraviDexOrder
	{
		[DataMember]
		public string OrderKey;
		[DataMember, Obsolete]
		public string ScheduledOrderKey;
		/// <summary>
		/// Ignored members are left out of the data contract; only the two keys and this list are
		/// sent.
		/// </summary>
		[DataMember]
		public List<string> UnblockedScheduleOrderKeys { get; set; }
		[Obsolete("Not used since 32.0."), IgnoreDataMember]
		public DateTimeOffset LanrarelStartTime { get; set; }
		[Obsolete, IgnoreDataMember]
		public DateTime LanrarelOrderStartTime { get; set; }

		[Obsolete, IgnoreDataMember]
		public DateTimeOffset OrderStart { get; set; }

		[Obsolete, IgnoreDataMember]
		public DateTime ProductionOrderStart { get; set; }
	}
}
