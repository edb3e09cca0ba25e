/*
 * Describes one product entry on the outage screen: its product code and fixed flag, the name and
 * groups used when selecting it, and how it is displayed with a message.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Screens.Outage {
	public class OutageItems {

		#region General
		[DataMember]
		public string ProductCode { get; set; }
		[DataMember]
		public bool Fixed { get; set; }
		#endregion

		#region Selection Mode
		public string ProductName { get; set; }
		public string FamilyGroup { get; set; }
		public string  StationGroup { get; set; }
		public string Type { get; set; }
		#endregion

		#region Display Mode
		[DataMember]
		public string DisplayType { get; set; }
		[DataMember]
		public string Message { get; set; }
		#endregion
	}
}
