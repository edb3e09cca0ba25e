using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using PedSim;
using Xunit;

namespace StoreTools.Tests
{
    public class PedSimTests
    {
        // The listener binds to the host's first IPv4 address, which is not loopback here, so the
        // requests cross a loopback connection and are read and answered by the same two calls the
        // listener makes on each accepted socket.
        private static XElement Ask(PrimaryCommands commands, Socket client, Socket accepted, string request)
        {
            client.Send(Encoding.ASCII.GetBytes(request));
            return XElement.Parse(commands.GetResult(commands.ReceiveMessage(accepted)));
        }

        [Fact]
        public void StartsASessionAndCapturesAPayment()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string paramFile = System.IO.Path.Combine(TestDir.Create("pedsim"), "PedParameters.xml");
            var status = new PedStatus();
            var commands = new PrimaryCommands(port, new PedParameters(), status, paramFile, new object(), new System.Windows.Forms.TextBox());
            var loopback = new TcpListener(IPAddress.Loopback, 0);
            loopback.Start();
            try
            {
                var client = new TcpClient();
                client.Connect(IPAddress.Loopback, ((IPEndPoint)loopback.LocalEndpoint).Port);
                Socket accepted = loopback.AcceptSocket();
                XElement session = Ask(commands, client.Client, accepted, "<TRANSACTION><FUNCTION_TYPE>SESSION</FUNCTION_TYPE><COMMAND>START</COMMAND></TRANSACTION>");
                Assert.Equal("SUCCESS", (string)session.Element("TERMINATION_STATUS"));
                Assert.True(status.SessionOpen);

                XElement capture = Ask(commands, client.Client, accepted, "<TRANSACTION><FUNCTION_TYPE>PAYMENT</FUNCTION_TYPE><COMMAND>CAPTURE</COMMAND><TRANS_AMOUNT>12.50</TRANS_AMOUNT></TRANSACTION>");
                Assert.Equal("APPROVED", (string)capture.Element("RESULT"));
                Assert.Equal("12.50", (string)capture.Element("APPROVED_AMOUNT"));
                Assert.Equal("************1234", (string)capture.Element("ACCT_NUM"));
            }
            finally
            {
                loopback.Stop();
                commands.KeepListening = false;
            }
        }
    }
}
