using ZaldeVio.Plugin.ORB.Services.Order;

namespace ZaldeVio.Plugin.ORB.Communicators
{
    /// <summary>
    /// A command works on the board's orders and forwards its message through the hub handler it
    /// was built with.
    /// </summary>
    public interface ICommand
    {
        void Execute(IOrderService orderService);
    }
}
