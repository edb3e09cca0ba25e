/*
 * Holds four long-valued times for one order, each set directly through its property.
 */
namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class OrderTime
    {
        public long Start { get; set; }

        public long WaitStart { get; set; }

        public long Serve { get; set; }

        public long LanrarelStartTime { get; set; }
    }
}
