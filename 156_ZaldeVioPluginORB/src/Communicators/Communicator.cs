using System.ComponentModel.Composition;
using ZaldeVio.Plugin.ORB.Services.Order;

namespace ZaldeVio.Plugin.ORB.Communicators
{
    [Export(typeof(ICommunicator))]
    public class Communicator : ICommunicator
    {
        [Import]
        internal IOrderService OrderService;

        public void ExecuteCommand(ICommand command)
        {
            command.Execute(OrderService);
        }
    }
}
