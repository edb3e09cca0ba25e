using System.ComponentModel.Composition;
using ZaldeVio.Contracts.PosContracts.CashDrawer;
using ZaldeVio.Contracts.PosContracts.CashDrawer.Messages;
using ZaldeVio.Contracts.PosContracts.CashDrawer.Models;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Plugin.CashDrawer
{
    /// <summary>
    /// The cash drawer service: its operations go to the drawer's driver, and the driver's status changes are
    /// published on the hub (topic CashDrawer), where 099's DriverCashDrawer listens.
    /// </summary>
    [Export(typeof(ICashDrawer))]
    public class CashDrawerPlugin : CashDrawerBase
    {
        public CashDrawerPlugin()
        {
            CashDrawerDriver = new NullCashDrawerDriver();
        }

        [Import]
        public ICashDrawerDriver CashDrawerDriver { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IPluginContext PluginContext { get; set; }

        public override void OnStart()
        {
            CashDrawerDriver.CashDrawerStatusChanged += OnCashDrawerStatusChanged;
        }

        public override void OnUnload()
        {
            CashDrawerDriver.CashDrawerStatusChanged -= OnCashDrawerStatusChanged;
        }

        public override CashDrawerStatus Open()
        {
            return CashDrawerDriver.OpenAsync().GetAwaiter().GetResult();
        }

        public override CashDrawerStatus GetStatus()
        {
            return CashDrawerDriver.GetStatusAsync().GetAwaiter().GetResult();
        }

        private void OnCashDrawerStatusChanged(object sender, CashDrawerStatusChangedEventArgs e)
        {
            MessageHub.PublishAsync(new CashDrawerStatusChangedMessage(PluginContext.NodeName, PluginContext.ServiceLogicalName) { Status = e.Status });
        }
    }
}
