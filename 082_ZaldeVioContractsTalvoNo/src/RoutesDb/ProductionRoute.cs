/*
 * Route record of a source and an order key; only OrderKey is marked as a DataMember.
 */
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.RoutesDb
{
	public class ProductionRoute
	{
		public string Source { get; set; }
		[DataMember]
		public string OrderKey { get; set; }
	}
}
