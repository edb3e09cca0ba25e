using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JalreNia;
using Xunit;

namespace Tools.Tests
{
    public class JalreNiaTests
    {
        [Fact]
        public void Payment_pings_the_agent_sends_the_authorization_and_parses_the_receipt()
        {
            using (var agent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                var port = ((IPEndPoint)agent.Client.LocalEndPoint).Port;
                File.WriteAllText("SYLEDOR_API_Config.xml", "<WE_Client_Config><WE_Client_IPAddress>127.0.0.1</WE_Client_IPAddress><WE_Client_Port>" + port +
                                                            "</WE_Client_Port><NodeID>1234</NodeID><DebugMode>false</DebugMode></WE_Client_Config>");
                byte[] auth = null;
                new Thread(() =>
                {
                    // A WinEPTS agent: raw ACK to the ping, then a receipt frame (byte 23 = 0xB0) for the authorization.
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    agent.Receive(ref from);
                    agent.Send(Encoding.ASCII.GetBytes("210"), 3, from);
                    auth = agent.Receive(ref from);
                    var frame = new List<byte>(Encoding.ASCII.GetBytes("200012340000100000002"));
                    frame.AddRange(new byte[] { 0x00, 0x60, 0xB0, 0x01, 0x57 });
                    frame.AddRange(Encoding.ASCII.GetBytes("000001250" + "0" + "STORE0000000001" + "TERM0001" + "00000042" + "AUTH00000001" + "20261213" + "142500"));
                    frame.Add(4);
                    frame.AddRange(Encoding.ASCII.GetBytes("1234"));
                    frame.AddRange(new byte[] { 0x00, 0x09 });
                    frame.AddRange(Encoding.ASCII.GetBytes("THANK YOU"));
                    frame.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x00 });
                    agent.Send(frame.ToArray(), frame.Count, from);
                }) { IsBackground = true }.Start();

                var wrapper = new WinEPTS_Wrapper();
                Assert.True(Task.Run(() => wrapper.Payment(1250, "7", "42")).Wait(10000));
                File.Delete("SYLEDOR_API_Config.xml");

                Assert.Equal("2010123400001", Encoding.ASCII.GetString(auth, 0, 13));
                Assert.Equal(new byte[] { 0xA1, 0xB0, 0x57 }, new[] { auth[23], auth[24], auth[25] });
                Assert.Equal("000001250", Encoding.ASCII.GetString(auth, 26, 9));
                Assert.Equal("0000000700000042", Encoding.ASCII.GetString(auth, 36, 16));
                var receipt = wrapper.getReceipt();
                Assert.Equal("000001250", receipt.amount);
                Assert.Equal("AUTH00000001", receipt.authorizationCode);
                Assert.Equal("1234", receipt.pan);
                Assert.Equal("THANK YOU", receipt.receiptData);
            }
        }
    }
}
