/*
 * Serializable data contract returned by GetLineDisplayOptions, giving the display size as a row
 * count and a column count.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.PosContracts.Drivers;

namespace ZaldeVio.Contracts.LineDisplay.Models
{
	[Serializable]
	[DataContract]
	public class LineDisplayOptions : DeviceStatus
	{
		#region Properties

		[DataMember]
		public int RowNumber { get; set; }

		[DataMember]
		public int ColumnNumber { get; set; }

        #endregion
	}
}
