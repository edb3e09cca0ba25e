using ZaldeVio.Contracts.ORB.Messages;
using ZaldeVio.Plugin.ORB.Services.MessageHub;
using ZaldeVio.Plugin.ORB.Services.Order;

namespace ZaldeVio.Plugin.ORB.Communicators.ToFrontEndCommands
{
    /// <summary>
    /// Asks the screen to reload its orders.
    /// </summary>
    public class CommandRefreshOrders : ICommand
    {
        private readonly IMessageHubHandler _messageHub;

        public CommandRefreshOrders(IMessageHubHandler messageHub)
        {
            _messageHub = messageHub;
        }

        public void Execute(IOrderService orderService)
        {
            _messageHub.ForwardMessage(new RefreshOrdersMessage());
        }
    }
}
