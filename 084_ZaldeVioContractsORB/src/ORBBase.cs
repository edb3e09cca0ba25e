/*
 * Abstract ORB service: subclasses send orders, clear them, and read-and-reset the refresh flag.
 */
using ZaldeVio.Contracts.ORB.Model;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.ORB
{
    public abstract class ORBBase : ServiceBase, IORB
    {
        public abstract void SendOrder(Order order);
        public abstract bool GetAndDisableRefreshOrders();
        public abstract void ClearOrders();
    }
}
