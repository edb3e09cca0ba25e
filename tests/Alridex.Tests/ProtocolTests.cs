using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Alridex.Utils;
using Xunit;

namespace Alridex.Tests
{
    /// <summary>038's frame protocol: the display's Listener and CommandProcessor, as OrbBase runs them.</summary>
    public class ProtocolTests
    {
        static AlridexSettings Settings()
        {
            return new AlridexSettings { OrderIDDigits = 3, RegisterMapping = "3,300" };
        }

        [Fact]
        public void ListenerReadsAFrameAndTheAckReachesThePeer()
        {
            var port = Frames.FreePort();
            var listener = new Listener();
            listener.Start(port);
            try
            {
                using (var peer = new TcpClient())
                {
                    var connect = peer.ConnectAsync("127.0.0.1", port);
                    Assert.True(listener.AcceptConnection(5000));
                    connect.Wait();
                    var frame = Frames.Command(Frames.Init);
                    peer.GetStream().Write(frame, 0, frame.Length);

                    Assert.Equal(Encoding.UTF8.GetString(frame), listener.GetData(5000));
                    Assert.True(listener.Send(CommandProcessor.GenerateAckCommand(""), 5000));
                    Assert.Equal("18E3410" + "00000017" + "2XXXXXXX", Frames.Read(peer.GetStream()));
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void ListenerRefusesAFrameShorterThanItsHeader()
        {
            var port = Frames.FreePort();
            var listener = new Listener();
            listener.Start(port);
            try
            {
                using (var peer = new TcpClient())
                {
                    var connect = peer.ConnectAsync("127.0.0.1", port);
                    Assert.True(listener.AcceptConnection(5000));
                    connect.Wait();
                    var frame = Encoding.UTF8.GetBytes("3173BDE0000000A<ALRIDEX/>");
                    peer.GetStream().Write(frame, 0, frame.Length);

                    Assert.Null(listener.GetData(5000));
                    Assert.False(listener.isConnected());
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void ListenerGivesUpOnAPartialFrameWhenTheTimeoutEnds()
        {
            var port = Frames.FreePort();
            var listener = new Listener();
            listener.Start(port);
            try
            {
                using (var peer = new TcpClient())
                {
                    var connect = peer.ConnectAsync("127.0.0.1", port);
                    Assert.True(listener.AcceptConnection(5000));
                    connect.Wait();
                    var frame = Frames.Command(Frames.Init);
                    peer.GetStream().Write(frame, 0, 20);

                    Assert.Null(listener.GetData(500));
                    Assert.False(listener.isConnected());
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void InitHomeAndRefreshAreParsed()
        {
            var processor = new CommandProcessor(Settings());

            var init = processor.ProcessCommand(Encoding.UTF8.GetString(Frames.Command(Frames.Init))).Single();
            Assert.Equal(MessageType.INIT, init.Type);
            Assert.Equal("3173BDE", init.Token);

            var home = processor.ProcessCommand(Encoding.UTF8.GetString(Frames.Command(Frames.Home))).Single();
            Assert.Equal(MessageType.HOME, home.Type);
            Assert.Equal("FC1", home.assemblyMonitorIdentifier);
            var ready = home.OrderReadyMessages.ToList();
            // Register 003 maps to 300, major 7 is padded to three digits; served gives state 6.
            Assert.Equal(new[] { "300007", "2012" }, ready.Select(o => o.DisplayOrderNumber));
            Assert.Equal(new[] { "6", "2" }, ready.Select(o => o.OrderState));
            var held = home.OrderHeld.Single();
            Assert.Equal("10.26", held.Total);
            Assert.Equal(new[] { "Burger", "Onion" }, held.Items.Select(i => i.Name));
            Assert.Equal(new[] { false, true }, held.Items.Select(i => i.IsGrill));

            var refresh = processor.ProcessCommand(Encoding.UTF8.GetString(Frames.Command(Frames.Home.Replace("\"HOME\"", "\"REFRESH\"")))).Single();
            Assert.Equal(MessageType.REFRESH, refresh.Type);
            Assert.Equal(2, refresh.OrderReadyMessages.Count());
        }

        [Fact]
        public void AnOutputOptionInsideTheDataDirValueIsCutFromTheDataDir()
        {
            var orb = (OrbBase)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(OrbBase));
            typeof(OrbBase).GetMethod("ParsingParameters", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(orb, new object[] { new[] { "-dataDir=C:\\data\" -output=C:\\out\"" } });

            Assert.Equal("C:\\data\\", orb._DataDir);
            Assert.Equal("C:\\out\\", orb._OutputDir);
        }

        [Theory]
        // Void flags of the track status win over the production status.
        [InlineData("1024", "2048", "11")]
        [InlineData("1024", "4096", "12")]
        // Delivered orders are hidden unless undone.
        [InlineData("1048576", "0", null)]
        [InlineData("1179648", "0", "4")]
        // Stored counts only when not recalled; 0 and 512 fall back to the track status.
        [InlineData("64", "0", "3")]
        [InlineData("80", "0", null)]
        [InlineData("512", "128", "5")]
        public void OrderStateFollowsTheStatusFlags(string prodStatus, string trackStatus, string state)
        {
            var payload = "<ALRIDEX><Command id=\"HOME\"/><Orders><UnservedOrders><Order key=\"k\" major=\"1\" prodStatus=\"" + prodStatus +
                          "\" trackStatus=\"" + trackStatus + "\"/></UnservedOrders></Orders></ALRIDEX>";
            var home = new CommandProcessor(Settings()).ProcessCommand(Encoding.UTF8.GetString(Frames.Command(payload))).Single();

            Assert.Equal(state, home.OrderReadyMessages.Single().OrderState);
        }
    }
}
