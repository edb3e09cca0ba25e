/*
 * Holds the JSON reply to the active-orders request: a numeric status, a count kept as text, and
 * the tracked orders.
 */
namespace ZaldeVio.Driver.TableLocatorLRS
{
	using System.Runtime.Serialization;

	[DataContract]
	public class ActiveOrdersData
	{
		[DataMember(Name = "status")]
        public int Status;

        [DataMember(Name = "count")]
        public string Count;

        [DataMember(Name = "items")]
        public TrackedOrder[] TrackedOrders;
	}
}
