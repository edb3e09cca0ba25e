using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Messages;
using ZaldeVio.Contracts.Pos.Models.Dialogs.Detail;
using ZaldeVio.Contracts.Pos.UI;
using ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages.Detail;
using ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages;
using ZaldeVio.Drivers.Pos.Ui;
using ZaldeVio.Drivers.Pos.Ui.Communicator;

namespace ZaldeVio.Plugins.Tests
{
    /// <summary>
    /// 100's NpGuiSharp sends the NP6 core's screen commands through its PosServiceCommunicator to the kernel's service
    /// "Pos" (the Pos plugin). 100's log goes to the NP6 host's native npGuiSharp.dll, which has no library here, so the
    /// communicator gets a log of its own before Initialize.
    /// </summary>
    public class PosTests
    {
        private sealed class Log : ILog
        {
            public readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();
            public void WriteInfo(string logMessage, string sourceFilePath = "", int sourceLineNumber = 0) => Lines.Enqueue(logMessage);
            public void WriteDebug(string logMessage, string sourceFilePath = "", int sourceLineNumber = 0) => Lines.Enqueue(logMessage);
            public void WriteWarning(string logMessage, string sourceFilePath = "", int sourceLineNumber = 0) => Lines.Enqueue(logMessage);
            public void WriteError(string logMessage, string sourceFilePath = "", int sourceLineNumber = 0) => Lines.Enqueue(logMessage);
        }

        /// <summary>100's NpGuiSharp on a communicator initialized with the kernel's service "Pos" of Node1.</summary>
        private static NpGuiSharp Ui(PluginKernel k, Log log)
        {
            var communicator = new PosServiceCommunicator();
            typeof(PosServiceCommunicator).GetField("Logger", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(communicator, log);
            communicator.Initialize("Node1", null, "127.0.0.1", k.Port, "zaldevio");
            return new NpGuiSharp(communicator);
        }

        [Fact]
        public void A_screen_shown_by_the_pos_ui_driver_reaches_the_ui_with_its_buttons_and_its_products_come_back()
        {
            var k = new PluginKernel("Pos");
            File.WriteAllText(Path.Combine(k.DataFolder, "screen.xml"), "<Screens><Screen Number=\"10\" Type=\"1001\" Title=\"Lunch\">" +
                "<Button Number=\"1\" Text=\"Fries\" ProductCode=\"6050\" /><Button Number=\"2\" Text=\"Cola\" ProductCode=\"7010\" />" +
                "<Button Number=\"60\" Text=\"Off the layout\" ProductCode=\"9999\" /></Screen></Screens>");
            using (k.Start())
            {
                var shown = new BlockingCollection<UiScreenMessage>();
                k.Hub.Subscribe<UiScreenMessage>(UiMessageBase.Topic, new { SubTopic = UiScreenMessage.SubTopic }, shown.Add);
                var log = new Log();
                var ui = Ui(k, log);

                ui.ShowScreen(10);

                Assert.True(shown.TryTake(out var screen, 20000), string.Join("\n", log.Lines) + k.Log);
                Assert.Equal(new object[] { "Node1", 10, "Lunch" }, new object[] { screen.NodeName, screen.Number, screen.Title });
                Assert.Equal(new[] { "Fries", "Cola" }, screen.Buttons.OrderBy(b => b.Number).Select(b => b.Text));
                Assert.Equal(new[] { "6050", "7010" }, ui.GetProductCodeList(10).OrderBy(code => code));
            }
        }

        /// <summary>A dialog call of 100 waits for the UI's answer on the hub: the button and the option chosen.</summary>
        [Fact]
        public void A_recall_list_dialog_of_the_pos_ui_driver_returns_the_order_the_ui_answers()
        {
            using (var k = PluginKernel.Start("Pos"))
            {
                var log = new Log();
                var ui = Ui(k, log);
                var shown = new BlockingCollection<UiDetailDialogMessage>();
                k.Hub.Subscribe<UiDetailDialogMessage>(UiMessageBase.Topic, new { SubTopic = UiDetailDialogMessage.SubTopic }, shown.Add);
                var options = new[] { "Order 12", "Order 13" }.Select(o => new DetailDialogOption { Left = new TextContainer { Value = o } }).ToList();

                var answered = Task.Run(() => new[] { ui.ShowRecallByListDialog(options, -1, out var index), index });
                Assert.True(shown.TryTake(out var dialog, 20000), string.Join("\n", log.Lines) + k.Log);
                Assert.Equal(new[] { "Order 12", "Order 13" }, dialog.Options.Select(o => o.Left.Value));
                var answer = new PosDialogResponseMessage("Node1", 0);
                answer.DialogResponse.SelectedOptionsIndexes = new[] { 1 };
                k.Hub.PublishAsync(answer).Wait();
                Assert.Equal(new[] { 1, 1 }, answered.Result);
            }
        }
    }
}
