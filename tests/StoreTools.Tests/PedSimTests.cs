using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using PedSim;
using Xunit;

namespace StoreTools.Tests
{
    public class PedSimTests
    {
        // The listener binds to the host's first IPv4 address, which is not loopback here, so the
        // requests go straight to the handler that the listener hands each received document to.
        private static XElement Ask(PrimaryCommands commands, string request)
        {
            return XElement.Parse(commands.GetResult(XDocument.Parse(request)));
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
            try
            {
                XElement session = Ask(commands, "<TRANSACTION><FUNCTION_TYPE>SESSION</FUNCTION_TYPE><COMMAND>START</COMMAND></TRANSACTION>");
                Assert.Equal("SUCCESS", (string)session.Element("TERMINATION_STATUS"));
                Assert.True(status.SessionOpen);

                XElement capture = Ask(commands, "<TRANSACTION><FUNCTION_TYPE>PAYMENT</FUNCTION_TYPE><COMMAND>CAPTURE</COMMAND><TRANS_AMOUNT>12.50</TRANS_AMOUNT></TRANSACTION>");
                Assert.Equal("APPROVED", (string)capture.Element("RESULT"));
                Assert.Equal("12.50", (string)capture.Element("APPROVED_AMOUNT"));
                Assert.Equal("************1234", (string)capture.Element("ACCT_NUM"));
            }
            finally
            {
                commands.KeepListening = false;
            }
        }
    }
}
