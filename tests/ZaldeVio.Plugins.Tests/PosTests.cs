using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;
using ZaldeVio.Contracts.Pos.UI;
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
                var communicator = new PosServiceCommunicator();
                var log = new Log();
                typeof(PosServiceCommunicator).GetField("Logger", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(communicator, log);
                communicator.Initialize("Node1", null, "127.0.0.1", k.Port, "zaldevio");
                var ui = new NpGuiSharp(communicator);

                ui.ShowScreen(10);

                Assert.True(shown.TryTake(out var screen, 20000), string.Join("\n", log.Lines) + k.Log);
                Assert.Equal(new object[] { "Node1", 10, "Lunch" }, new object[] { screen.NodeName, screen.Number, screen.Title });
                Assert.Equal(new[] { "Fries", "Cola" }, screen.Buttons.OrderBy(b => b.Number).Select(b => b.Text));
                Assert.Equal(new[] { "6050", "7010" }, ui.GetProductCodeList(10).OrderBy(code => code));
            }
        }
    }
}
