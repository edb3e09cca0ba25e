using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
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
            string paramFile = System.IO.Path.Combine(TestDir.Create("pedsim"), "PedParameters.xml");
            var status = new PedStatus();
            var commands = new PrimaryCommands(FreePort(), new PedParameters(), status, paramFile, new object(), new System.Windows.Forms.TextBox());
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

                XElement saf = Ask(commands, client.Client, accepted, "<TRANSACTION><FUNCTION_TYPE>SAF</FUNCTION_TYPE><COMMAND>QUERY</COMMAND></TRANSACTION>");
                Assert.Equal("0", (string)saf.Element("RECORD_COUNT"));
            }
            finally
            {
                loopback.Stop();
                commands.KeepListening = false;
            }
        }

        [Fact]
        public void AppliesAnAvailableUpdateThatThePosApproves()
        {
            string paramFile = System.IO.Path.Combine(TestDir.Create("pedsim-update"), "PedParameters.xml");
            var commands = new PrimaryCommands(FreePort(), new PedParameters(), new PedStatus { UpdateAvailable = true }, paramFile, new object(), new TextBox());
            var loopback = new TcpListener(IPAddress.Loopback, 0);
            loopback.Start();
            try
            {
                var client = new TcpClient();
                client.Connect(IPAddress.Loopback, ((IPEndPoint)loopback.LocalEndpoint).Port);
                XElement reply = Ask(commands, client.Client, loopback.AcceptSocket(), "<TRANSACTION><FUNCTION_TYPE>ADMIN</FUNCTION_TYPE><COMMAND>APPLYUPDATES</COMMAND><FLAG>1</FLAG></TRANSACTION>");
                Assert.Equal("Updates Approved", (string)reply.Element("RESPONSE_TEXT"));
            }
            finally
            {
                loopback.Stop();
                commands.KeepListening = false;
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public void ServesTheNextPosSessionAfterThePosDisconnects()
        {
            int port = FreePort();
            string paramFile = System.IO.Path.Combine(TestDir.Create("pedsim-reconnect"), "PedParameters.xml");
            var commands = new PrimaryCommands(port, new PedParameters(), new PedStatus(), paramFile, new object(), new TextBox());
            // An exception left unhandled on a session's thread ends the PedSim program.
            object unhandled = null;
            UnhandledExceptionEventHandler onUnhandled = (s, e) => unhandled = e.ExceptionObject;
            AppDomain.CurrentDomain.UnhandledException += onUnhandled;
            try
            {
                // Each POS session connects to where PedSim listens, asks once and disconnects.
                foreach (string command in new[] { "START", "FINISH" })
                {
                    TcpClient pos = null;
                    Assert.True(TestDir.WaitFor(() => (pos = new TcpClient(commands.LocalIPAddress, port)) != null, 5000));
                    byte[] request = Encoding.ASCII.GetBytes("<TRANSACTION><FUNCTION_TYPE>SESSION</FUNCTION_TYPE><COMMAND>" + command + "</COMMAND></TRANSACTION>");
                    pos.GetStream().Write(request, 0, request.Length);
                    var reply = new byte[4096];
                    int read = pos.GetStream().Read(reply, 0, reply.Length);
                    Assert.Equal("SUCCESS", (string)XElement.Parse(Encoding.ASCII.GetString(reply, 0, read)).Element("TERMINATION_STATUS"));
                    pos.Close();
                    // Lets the session's own thread see the POS gone and end.
                    System.Threading.Thread.Sleep(500);
                    Assert.Null(unhandled);
                }
            }
            finally
            {
                AppDomain.CurrentDomain.UnhandledException -= onUnhandled;
                commands.KeepListening = false;
            }
        }

        [Fact]
        public void RegistersOnAFreshStartAndAnswersAnEncryptedRequest()
        {
            string paramFile = System.IO.Path.Combine(TestDir.Create("pedsim-register"), "PedParameters.xml");
            var commands = new PrimaryCommands(FreePort(), new PedParameters(), new PedStatus(), paramFile, new object(), new TextBox());
            var loopback = new TcpListener(IPAddress.Loopback, 0);
            loopback.Start();

            // The POS's RSA key; the operator types the pairing code the POS shows for it.
            var generator = new RsaKeyPairGenerator();
            generator.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(new SecureRandom(), 1024));
            var posKey = generator.GenerateKeyPair();
            byte[] publicKey = SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(posKey.Public).GetDerEncoded();
            byte[] hash = new SHA1Managed().ComputeHash(publicKey);
            string pairingCode = hash[0].ToString("X2") + hash[1].ToString("X2") + "0000";
            EventHandler operatorTypesCode = (s, e) =>
            {
                foreach (PairingCodeWindow window in Application.OpenForms.OfType<PairingCodeWindow>().Where(w => w.Visible).ToList())
                {
                    window.Controls.OfType<TextBox>().Single().Text = pairingCode;
                    window.AcceptButton.PerformClick();
                }
            };
            Application.Idle += operatorTypesCode;
            try
            {
                var client = new TcpClient();
                client.Connect(IPAddress.Loopback, ((IPEndPoint)loopback.LocalEndpoint).Port);
                Socket accepted = loopback.AcceptSocket();
                XElement registered = Ask(commands, client.Client, accepted, "<TRANSACTION><FUNCTION_TYPE>SECURITY</FUNCTION_TYPE><COMMAND>REGISTER_ENCRYPTION</COMMAND><KEY>" + Convert.ToBase64String(publicKey) + "</KEY></TRANSACTION>");
                Assert.Equal("REGISTERED", (string)registered.Element("RESPONSE_TEXT"));
                Assert.True(System.IO.File.Exists(paramFile));

                var rsa = new Pkcs1Encoding(new RsaEngine());
                rsa.Init(false, posKey.Private);
                byte[] terminalKey = Convert.FromBase64String((string)registered.Element("TERMINAL_KEY"));
                var aes = new AesCryptoServiceProvider { Key = rsa.ProcessBlock(terminalKey, 0, terminalKey.Length), IV = new byte[16] };
                byte[] plain = Encoding.UTF8.GetBytes("<TRANSACTION><FUNCTION_TYPE>SESSION</FUNCTION_TYPE><COMMAND>START</COMMAND></TRANSACTION>");
                string payload = Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
                XElement session = Ask(commands, client.Client, accepted, "<ETRANSACTION><PAYLOAD>" + payload + "</PAYLOAD></ETRANSACTION>");
                Assert.Equal("Session Started", (string)session.Element("RESPONSE_TEXT"));
            }
            finally
            {
                Application.Idle -= operatorTypesCode;
                loopback.Stop();
                commands.KeepListening = false;
            }
        }
    }
}
