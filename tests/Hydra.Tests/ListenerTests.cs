using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BribeRix.Hydra.NewPOS6Publisher;
using Xunit;

namespace Hydra.Tests
{
    /// <summary>The standalone publisher (Controller) with its listeners on the loopback ports of NewPOS6Publisher.config.</summary>
    public class PublisherFixture : IDisposable
    {
        public PublisherFixture()
        {
            Queues.Subscribe("BribeRix.Hydra.ORB.Messages.v2000.IOrderReadyMessage", "Test.ORB");
            Queues.Subscribe("BribeRix.Hydra.COD.Messages.v1000.IInitMessage", "Test.COD");
            Queues.Subscribe("BribeRix.Hydra.COD.Messages.v1000.IRefreshStatusMessage", "Test.COD");
            Queues.Subscribe("BribeRix.Hydra.COD.Messages.v1000.IOrderViewMessage", "Test.COD");
            Assert.True(Controller.Start(new string[0]));
        }

        public void Dispose()
        {
            Controller.Stop();
        }
    }

    public class ListenerTests : IClassFixture<PublisherFixture>
    {
        const int OrbPort1 = 47611, OrbPort2 = 47612, CodPort = 47621;

        static string Order(string seqNo)
        {
            return "<eCOCsaleInfo OrderState=\"Paid\" WorkStation_Id=\"1\" PODType=\"FC\" OrderSeqNo=\"" + seqNo + "\" ProductionSide=\"0\"><Item Qty=\"1\" QtyVoided=\"0\"/></eCOCsaleInfo>";
        }

        /// <summary>Sends one hub hook frame (18-byte header, then the payload) and returns the 19-byte answer.</summary>
        static byte[] SendOrderFrame(int port, string signature, string payload)
        {
            using (TcpClient client = new TcpClient("127.0.0.1", port))
            {
                client.ReceiveTimeout = 10000;
                NetworkStream stream = client.GetStream();
                byte[] frame = Encoding.ASCII.GetBytes(signature + "\u0002" + "0" + payload.Length.ToString("X8") + payload);
                stream.Write(frame, 0, frame.Length);
                return Read(stream, 19);
            }
        }

        static byte[] Read(NetworkStream stream, int length)
        {
            byte[] answer = new byte[length];
            int read = 0;
            while (read < length)
            {
                int count = stream.Read(answer, read, length - read);
                Assert.True(count > 0, "connection closed before the answer");
                read += count;
            }
            return answer;
        }

        [Fact]
        public void Order_frame_on_each_ORB_port_is_published_for_that_display()
        {
            Assert.Equal(6, SendOrderFrame(OrbPort1, "__NEWPOS", Order("1234"))[9]);
            Assert.Equal(6, SendOrderFrame(OrbPort2, "__NEWPOS", Order("1235"))[9]);

            var messages = Queues.Take("Test.ORB", 2).OrderBy(m => (string)m.Element("OrderIdentifier")).ToList();
            Assert.Equal(new[] { "ORB1", "ORB2" }, messages.Select(m => (string)m.Element("AssemblyMonitorIdentifier")));
            Assert.Equal(new[] { "A34", "A35" }, messages.Select(m => (string)m.Element("DisplayOrderNumber")));
            Assert.Equal("Paid", (string)messages[0].Element("OrderState"));
        }

        [Fact]
        public void Malformed_frame_is_refused_and_the_port_keeps_listening()
        {
            byte[] answer = SendOrderFrame(OrbPort1, "__OLDPOS", "");
            Assert.Equal(21, answer[9]);

            Assert.Equal(6, SendOrderFrame(OrbPort1, "__NEWPOS", Order("77"))[9]);
            Assert.Equal("77", (string)Queues.Take("Test.ORB", 1)[0].Element("OrderIdentifier"));
        }

        [Fact]
        public void Stalled_client_is_refused_and_the_port_serves_the_next()
        {
            using (TcpClient stalled = new TcpClient("127.0.0.1", OrbPort1) { ReceiveTimeout = 45000 })
            {
                byte[] header = Encoding.ASCII.GetBytes("__NEWPOS\u00020" + "00000010");
                stalled.GetStream().Write(header, 0, header.Length);
                Thread.Sleep(500);
                using (TcpClient next = new TcpClient("127.0.0.1", OrbPort1) { ReceiveTimeout = 45000 })
                {
                    string order = Order("99");
                    byte[] frame = Encoding.ASCII.GetBytes("__NEWPOS\u00020" + order.Length.ToString("X8") + order);
                    next.GetStream().Write(frame, 0, frame.Length);
                    Assert.Equal(21, Read(stalled.GetStream(), 19)[9]);
                    Assert.Equal(6, Read(next.GetStream(), 19)[9]);
                }
            }
            Assert.Equal("99", (string)Queues.Take("Test.ORB", 1)[0].Element("OrderIdentifier"));
        }

        /// <summary>Writes the frame in pieces cut at the given offsets, pausing between them as a slow network would.</summary>
        static void WriteInPieces(NetworkStream stream, byte[] frame, params int[] cuts)
        {
            int start = 0;
            foreach (int cut in cuts)
            {
                stream.Write(frame, start, cut - start);
                Thread.Sleep(300);
                start = cut;
            }
            stream.Write(frame, start, frame.Length - start);
        }

        [Fact]
        public void Frames_split_across_segments_are_published()
        {
            string order = Order("88");
            byte[] frame = Encoding.ASCII.GetBytes("__NEWPOS\u00020" + order.Length.ToString("X8") + order);
            using (TcpClient client = new TcpClient("127.0.0.1", OrbPort1) { NoDelay = true, ReceiveTimeout = 10000 })
            {
                WriteInPieces(client.GetStream(), frame, 10);
                Assert.Equal(6, Read(client.GetStream(), 19)[9]);
            }
            Assert.Equal("88", (string)Queues.Take("Test.ORB", 1)[0].Element("OrderIdentifier"));

            string init = "<Message name=\"INIT\" id=\"4\" version=\"1.0\"><Section name=\"Display\"><Parameter name=\"Language\" value=\"fr_FR\"/></Section></Message>";
            frame = Encoding.ASCII.GetBytes("284F2C0" + (15 + init.Length + 8).ToString("X8") + init + "00000000");
            using (TcpClient client = new TcpClient("127.0.0.1", CodPort) { NoDelay = true, ReceiveTimeout = 10000 })
            {
                WriteInPieces(client.GetStream(), frame, 5, 15);
                Assert.Equal("284F2C0", Encoding.ASCII.GetString(Read(client.GetStream(), 23), 0, 7));
            }
            Assert.Equal("fr_FR", (string)Queues.Take("Test.COD", 1)[0].Descendants("Value").Single());
        }

        [Fact]
        public void COD_init_status_and_order_view_are_published()
        {
            string[] payloads =
            {
                "<Message name=\"INIT\" id=\"1\" version=\"1.0\"><Section name=\"Display\"><Parameter name=\"Language\" value=\"en_US\"/></Section></Message>",
                "<Message name=\"REFRESH_STATUS\" id=\"2\" version=\"1.0\"><Header enabled=\"true\" dayPartMenu=\"Breakfast\" ksId=\"KS1\" ksStatus=\"3\" operatorId=\"7\" operatorName=\"Ann\"/></Message>",
                "<Message name=\"ORDER_VIEW\" id=\"3\" version=\"1.0\"><Header operatorId=\"7\" operatorName=\"Ann\" ksStatus=\"3\" mainLanguage=\"en_US\"/>" +
                "<Order orderKey=\"100\" major=\"1\" minor=\"1\" status=\"2\" totalAmount=\"5.50\" totalTax=\"0.50\"><Item voided=\"false\" currentSelected=\"true\" qtyPromo=\"0\" index=\"0\">" +
                "<Product qty=\"1\" code=\"11\" class=\"2\" family=\"0\" unitPrice=\"5.00\" totalPrice=\"5.00\" totalTax=\"0.50\" name=\"Burger\"/></Item></Order></Message>"
            };
            using (TcpClient client = new TcpClient("127.0.0.1", CodPort))
            {
                client.ReceiveTimeout = 10000;
                NetworkStream stream = client.GetStream();
                foreach (string payload in payloads)
                {
                    byte[] frame = Encoding.ASCII.GetBytes("284F2C0" + (15 + payload.Length + 8).ToString("X8") + payload + "00000000");
                    stream.Write(frame, 0, frame.Length);
                    Assert.Equal("284F2C0", Encoding.ASCII.GetString(Read(stream, 23), 0, 7));
                }
            }

            var messages = Queues.Take("Test.COD", 3);
            Assert.Equal(new[] { "IInitMessage", "IRefreshStatusMessage", "IOrderViewMessage" }, messages.Select(m => m.Name.LocalName));
            Assert.All(messages, m => Assert.Equal("COD1", (string)m.Element("CODIdentifier")));
            Assert.Equal("en_US", (string)messages[0].Descendants("Value").Single());
            Assert.Equal("OnSale", (string)messages[1].Element("RefreshStatusHeader").Element("KsStatus"));
            Assert.Equal("Burger", (string)messages[2].Element("Order").Descendants("Name").Single());
        }
    }
}
