/*
 * One order line: an integer product code and its quantity.
 */
namespace ZaldeVio.Contracts.ORB.Model
{
    public class Item
    {
        public int Code { get; set; }
        public int Quantity { get; set; }
    }
}
