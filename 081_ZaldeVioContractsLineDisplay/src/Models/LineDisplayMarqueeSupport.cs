/*
 * Serializable data contract that extends DeviceStatus with two flags telling whether horizontal
 * and vertical marquee are supported.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.PosContracts.Drivers;

namespace ZaldeVio.Contracts.LineDisplay.Models
{
	[Serializable]
	[DataContract]
	public class LineDisplayMarqueeSupport : DeviceStatus
	{
		#region Properties

		[DataMember]
		public bool HorizontalMarquee { get; set; }

		[DataMember]
		public bool VerticalMarquee { get; set; }

		#endregion
	}
}
