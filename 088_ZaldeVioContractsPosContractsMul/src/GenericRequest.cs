using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
	[Serializable]
	[DataContract]
	public class GenericRequest
	{
		/// <summary>
		/// Starts with an empty dictionary so parameters can be added without a null check.
		/// </summary>
		public GenericRequest()
		{
			// Data contract deserialization does not run constructors, so a received request may
			// still have null Parameters.
			Parameters = new Dictionary<string, string>();
		}

		/// <summary>
		/// The store.
		/// </summary>
		[DataMember]
		public int StoreId { get; set; }

		/// <summary>
		/// The action of the VALLERO web provider
		/// </summary>
		[DataMember]
		public string Action { get; set; }

		/// <summary>
		/// The parameters of the VALLERO web provider action
		/// </summary>
		[DataMember]
		public Dictionary<string, string> Parameters { get; set; }

		/// <summary>
		/// The payload of the VALLERO web provider action
		/// </summary>
		[DataMember]
		public string Payload { get; set; }
	}
}
