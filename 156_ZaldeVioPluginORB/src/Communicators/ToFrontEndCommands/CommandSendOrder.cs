using ZaldeVio.Contracts.ORB.Model;
using ZaldeVio.Plugin.ORB.Services.MessageHub;
using ZaldeVio.Plugin.ORB.Services.Order;

namespace ZaldeVio.Plugin.ORB.Communicators.ToFrontEndCommands
{
    /// <summary>
    /// Stores the order (or drops it, as OrderService decides) and, when it was taken, sends it to
    /// the screen.
    /// </summary>
    public class CommandSendOrder : ICommand
    {
        private readonly IMessageHubHandler _messageHub;
        private readonly Order _order;

        public CommandSendOrder(IMessageHubHandler messageHub, Order order)
        {
            _messageHub = messageHub;
            _order = order;
        }

        public void Execute(IOrderService orderService)
        {
            if (orderService.InsertOrUpdateOrder(_order))
            {
                _messageHub.ForwardMessage(_order);
            }
        }
    }
}
