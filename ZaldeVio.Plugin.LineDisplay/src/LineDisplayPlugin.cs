using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using ZaldeVio.Contracts.LineDisplay;
using ZaldeVio.Contracts.LineDisplay.Messages;
using ZaldeVio.Contracts.LineDisplay.Models;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Plugin.LineDisplay
{
    /// <summary>
    /// The line display service: its operations go to the display's driver, and the driver's status changes are
    /// published on the hub (topic LineDisplay), where 099's DriverLineDisplay listens.
    /// </summary>
    [Export(typeof(ILineDisplay))]
    public class LineDisplayPlugin : LineDisplayBase
    {
        public LineDisplayPlugin()
        {
            LineDisplayDriver = new NullLineDisplayDriver();
        }

        [Import]
        public ILineDisplayDriver LineDisplayDriver { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IPluginContext PluginContext { get; set; }

        public override void OnStart()
        {
            LineDisplayDriver.LineDisplayStatusChanged += OnLineDisplayStatusChanged;
        }

        public override void OnUnload()
        {
            LineDisplayDriver.LineDisplayStatusChanged -= OnLineDisplayStatusChanged;
        }

        public override LineDisplayStatus Enable()
        {
            return LineDisplayDriver.EnableAsync().GetAwaiter().GetResult();
        }

        public override LineDisplayStatus Disable()
        {
            return LineDisplayDriver.DisableAsync().GetAwaiter().GetResult();
        }

        /// <summary>The lines go to the driver as ASCII, the encoding it displays them in.</summary>
        public override LineDisplayStatus DisplayText(string[] lines, MarqueeType marqueeType)
        {
            return DisplayBinary(lines.Select(Encoding.ASCII.GetBytes).ToArray(), marqueeType);
        }

        public override LineDisplayStatus DisplayRaw(byte[] rawBytes)
        {
            return LineDisplayDriver.DisplayRawAsync(rawBytes).GetAwaiter().GetResult();
        }

        public override LineDisplayStatus DisplayBinary(byte[][] binaryLines, MarqueeType marqueeType)
        {
            return LineDisplayDriver.DisplayAsync(binaryLines, marqueeType).GetAwaiter().GetResult();
        }

        public override LineDisplayMarqueeSupport GetMarqueeSupport()
        {
            return LineDisplayDriver.GetMarqueeSupportAsync().GetAwaiter().GetResult();
        }

        public override LineDisplayStatus GetStatus()
        {
            return LineDisplayDriver.GetStatusAsync().GetAwaiter().GetResult();
        }

        /// <summary>No driver call gives the display's size: it is the peripheral's parameters RowNumber and ColumnNumber.</summary>
        public override LineDisplayOptions GetLineDisplayOptions()
        {
            string rows, columns;
            int rowNumber, columnNumber;
            LineDisplayDriver.Parameters.TryGetValue("RowNumber", out rows);
            LineDisplayDriver.Parameters.TryGetValue("ColumnNumber", out columns);
            int.TryParse(rows, out rowNumber);
            int.TryParse(columns, out columnNumber);
            return new LineDisplayOptions { RowNumber = rowNumber, ColumnNumber = columnNumber };
        }

        private void OnLineDisplayStatusChanged(object sender, LineDisplayStatusChangedEventArgs e)
        {
            MessageHub.PublishAsync(new LineDisplayStatusChangedMessage(PluginContext.NodeName, PluginContext.ServiceLogicalName) { Status = e.Status });
        }
    }
}
