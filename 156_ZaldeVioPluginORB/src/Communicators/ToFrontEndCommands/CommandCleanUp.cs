using ZaldeVio.Contracts.ORB.Messages;
using ZaldeVio.Plugin.ORB.Services.MessageHub;
using ZaldeVio.Plugin.ORB.Services.Order;

namespace ZaldeVio.Plugin.ORB.Communicators.ToFrontEndCommands
{
    /// <summary>
    /// Empties the board's orders and tells the screen to clear itself.
    /// </summary>
    public class CommandCleanUp : ICommand
    {
        private readonly IMessageHubHandler _messageHub;

        public CommandCleanUp(IMessageHubHandler messageHub)
        {
            _messageHub = messageHub;
        }

        public void Execute(IOrderService orderService)
        {
            orderService.ClearOrders();
            _messageHub.ForwardMessage(new CleanUpMessage());
        }

        /// <summary>
        /// Sent on the screen's topic like RefreshOrdersMessage, told apart by its SubTopic.
        /// </summary>
        public class CleanUpMessage : MessageOrbBase
        {
            public string SubTopic = "CleanUp";
        }
    }
}
