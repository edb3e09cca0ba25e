/*
 * Order filter contract: Filter returns a yes-or-no decision for each Order.
 */
namespace ZaldeVio.Contracts.ORB.Filters
{
    using Model;

    public interface IOrbFilter
    {
        void Start();
        bool Filter(Order order);
    }
}
