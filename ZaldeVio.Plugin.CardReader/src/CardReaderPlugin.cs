using System.ComponentModel.Composition;
using ZaldeVio.Contracts.CardReader;
using ZaldeVio.Contracts.CardReader.Messages;
using ZaldeVio.Contracts.CardReader.Models;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Plugin.CardReader
{
    /// <summary>
    /// The card reader service: its operations go to the reader's driver, and the driver's status changes (a card
    /// swiped) are published on the hub (topic CardReader), where 099's DriverCardReader listens.
    /// </summary>
    [Export(typeof(ICardReader))]
    public class CardReaderPlugin : CardReaderBase
    {
        public CardReaderPlugin()
        {
            CardReaderDriver = new NullCardReaderDriver();
        }

        [Import]
        public ICardReaderDriver CardReaderDriver { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IPluginContext PluginContext { get; set; }

        public override void OnStart()
        {
            CardReaderDriver.CardReaderStatusChanged += OnCardReaderStatusChanged;
        }

        public override void OnUnload()
        {
            CardReaderDriver.CardReaderStatusChanged -= OnCardReaderStatusChanged;
        }

        public override CardReaderStatus ReadCardData()
        {
            return CardReaderDriver.ReadCardDataAsync().GetAwaiter().GetResult();
        }

        public override CardReaderStatus FinalizeReadCardData()
        {
            return CardReaderDriver.FinalizeReadCardDataAsync().GetAwaiter().GetResult();
        }

        public override CardReaderStatus GetStatus()
        {
            return CardReaderDriver.GetStatusAsync().GetAwaiter().GetResult();
        }

        private void OnCardReaderStatusChanged(object sender, CardReaderStatusChangedEventArgs e)
        {
            MessageHub.PublishAsync(new CardReaderStatusChangedMessage(PluginContext.NodeName, PluginContext.ServiceLogicalName) { Status = e.Status });
        }
    }
}
