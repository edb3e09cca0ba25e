/*
 * Grill command payload holding a command and the protein keys it targets; both serializers use
 * the GrillCommand name, not the class name, on the wire.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.DraviDex
{
	[DataContract(Name = "GrillCommand")]
	[XmlRoot(ElementName = "GrillCommand")]
	[Serializable]
	public class DraviDexCommandMessage
	{
		[DataMember]
		public DraviDexCommand Command;

		[DataMember]
		[Obsolete("This property is no longer used since 28.0.0")]
		public string ScheduledOrderkey;

		[DataMember]
		public IEnumerable<string> ProteinKeys;
	}
}
