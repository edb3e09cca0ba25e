/*
 * Holds the lists behind the outage screen: pre-filter strings, available item strings and the
 * selected OutageItems entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Screens.Outage {
	[Serializable]
	[DataContract]
	public class OutageScreenItems {
		/// <summary>
		/// A freshly built instance exposes empty lists rather than null sequences until a setter
		/// replaces them.
		/// </summary>
		public OutageScreenItems() {
			PreFilters = new List<string>();
			AvailableItems = new List<string>();
			SelectedItems = new List<OutageItems>();
		}

		#region General
		[DataMember]
		public IEnumerable<string> PreFilters { get; set; }
		[DataMember]
		public IEnumerable<string> AvailableItems { get; set; }
		[DataMember]
		public IEnumerable<OutageItems> SelectedItems { get; set; }
	}

	#endregion
}
