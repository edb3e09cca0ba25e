/*
 * Wraps a single order key for scheduled delivery.
 */
namespace ZaldeVio.Contracts.ORB.Model
{
    public class DeliverOrderWrapper
    {
        public string OrderKey { get; set; }
    }
}
