/*
 * Serializable description of the outage screen, pairing a sequence of dynamic button strings with
 * the ScreenType it is shown as.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Screens.Outage {
	[Serializable]
	[DataContract]
	public class OutageScreen {

		#region General
		[DataMember]
		public IEnumerable<string> DynamicButtons { get; set; }
		[DataMember]
		public ScreenType Type { get; set; }
        
		#endregion
	}
}
