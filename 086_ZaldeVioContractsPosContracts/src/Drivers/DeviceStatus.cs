/*
 * Reports a device's connection state, whether its last operation succeeded, and an untyped
 * payload, all carried as data contract members.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.PosContracts.Drivers
{
	[Serializable]
	[DataContract]
	public class DeviceStatus
	{
		[DataMember]
		public Object DeviceData { get; set; }
		
		[DataMember]
		public Boolean Connected { get; set; }

		[DataMember]
		public Boolean OperationSuccess { get; set; }
	}
}
