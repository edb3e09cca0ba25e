using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
	/// <summary>
	/// One protein scheduled for an order, as sent to the monitors.
	/// </summary>
	[Serializable]
	public class ProteinInfo
	{
		///<summary>
		/// The order key of the order which protein is on at this time (the protein could be on several different orders)
		///</summary>
		[DataMember]
		public string ScheduledOrderKey;

		[DataMember]
		public long Code;

		/// <summary>
		/// Cook time sum of the protein.
		/// </summary>
		[Obsolete("Use BaseCookTime and Adjustment for passing the cook time.")]
		[DataMember]
		public int CookTimeSum;

		/// <summary>
		/// Cook time without the 'adjustment'. This is going to be used by LANRAREL to calculate the cook time when the protein is to be added to a monitor.
		/// </summary>
		[DataMember]
		public int BaseCookTime;

		/// <summary>
		/// The adjustment to the cook time that has to be done when added to a monitor. SmartRouting doesn't know the priority of platens, so it can't set the 
		/// risky alert to the right platen. In this case 
		/// LANRAREL can do the proper lookup, and at the adjust using this property.
		/// </summary>
		[DataMember]
		public int Adjustment;

		///<summary>
		///L1 Settings are required for FoodSafetyAlert.HandleProductArrival, which summarizes Cook time = QtyForSide * CookTimeSum
		///There no QtyForSide yet at this stage, so we need to have a full product structure and at LANRAREL when a produce is tomove to a Platen 
		///form a side, we LANRAREL can determine the QtyForSide acordingly.
		///</summary>
		[DataMember]
		public List<int> IngredientList;

		[DataMember]
		public string Segment;

		[DataMember]
		public string MonitorSide;

		[DataMember]
		public string ProteinType;

		/// <summary>
		/// Platen the protein is on, matching PlatenConfig.PlatenKey.
		/// </summary>
		[DataMember]
		public int PlatenKey;
	}
}
