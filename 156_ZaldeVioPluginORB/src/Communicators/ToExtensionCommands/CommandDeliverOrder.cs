using ZaldeVio.Contracts.ORB.Messages;
using ZaldeVio.Plugin.ORB.Services.MessageHub;
using ZaldeVio.Plugin.ORB.Services.Order;

namespace ZaldeVio.Plugin.ORB.Communicators.ToExtensionCommands
{
    /// <summary>
    /// Asks production, through the extension, to deliver the order; production then sends it back
    /// as Delivered and OrderService drops it.
    /// </summary>
    public class CommandDeliverOrder : ICommand
    {
        private readonly IMessageHubHandler _messageHub;
        private readonly string _orderKey;
        private readonly string _restaurantArea;

        public CommandDeliverOrder(IMessageHubHandler messageHub, string orderKey, string restaurantArea)
        {
            _messageHub = messageHub;
            _orderKey = orderKey;
            _restaurantArea = restaurantArea;
        }

        public void Execute(IOrderService orderService)
        {
            _messageHub.ForwardMessage(new BumpOrderMessage(_orderKey, _restaurantArea));
        }
    }
}
