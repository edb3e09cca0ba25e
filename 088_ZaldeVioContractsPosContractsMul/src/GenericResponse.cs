using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
	/// <summary>
	/// Sent back from GenericValleroRequest.
	/// </summary>
	[Serializable]
	[DataContract]
	public class GenericResponse
	{
		public GenericResponse()
		{
			// Initialized empty for the same reason as in GenericRequest; a deserialized instance
			// can still carry null.
			Parameters = new Dictionary<string, string>();
		}

		/// <summary>
		///  If true, it the request is succeed, if force is false
		///  then the provider will retry after 60 seconds
		/// </summary>
		[DataMember]
		public bool Success { get; set; }

		/// <summary>
		/// The response parameters
		/// </summary>
		[DataMember]
		public IDictionary<string, string> Parameters { get; set; }

		/// <summary>
		/// The payload string
		/// </summary>
		[DataMember]
		public string Payload { get; set; }

		public const string JsonContentType = "application/json";

		[DataMember]
		public string ContentType { get; set; }
	}
}
