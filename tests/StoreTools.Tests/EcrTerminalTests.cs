using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BellaRen;
using Xunit;

namespace StoreTools.Tests
{
    /// <summary>
    /// Plain card terminal for the test: checks an ECR request frame (01 00, length, FF 01 cmd,
    /// DF tags, XOR of length..data) and approves a purchase with a frame of DF tags.
    /// </summary>
    internal class TerminalStandIn
    {
        public static Dictionary<string, byte[]> ParseRequest(byte[] frame, out byte command)
        {
            Assert.Equal(new byte[] { 0x01, 0x00 }, frame.Take(2));
            int length = frame[2];
            Assert.Equal(frame.Length - 4, length);
            Assert.Equal(frame[frame.Length - 1], frame.Skip(2).Take(length + 1).Aggregate((a, b) => (byte)(a ^ b)));
            Assert.Equal(new byte[] { 0xFF, 0x01 }, frame.Skip(3).Take(2));
            command = frame[5];
            var tags = new Dictionary<string, byte[]>();
            int i = 6;
            while (i < 3 + length && frame[i] == 0xDF)
            {
                string tag = frame[i + 1].ToString("X2");
                int size = frame[i + 2];
                tags[tag] = frame.Skip(i + 3).Take(size).ToArray();
                i += 3 + size;
            }
            return tags;
        }

        private static IEnumerable<byte> Tag(byte tag, byte[] value)
        {
            return new byte[] { 0xDF, tag, (byte)value.Length }.Concat(value);
        }

        public static byte[] Approve(Dictionary<string, byte[]> request)
        {
            byte[] ascii(string s) => Encoding.ASCII.GetBytes(s);
            var body = new List<byte> { 0xFF, 0x01, 0x00 };
            body.AddRange(Tag(0x29, ascii("TERM0001")));
            body.AddRange(Tag(0x02, ascii("4111111111111111")));
            body.AddRange(Tag(0x04, request["04"]));
            body.AddRange(Tag(0x0C, ascii("131226101500")));
            body.AddRange(Tag(0x25, ascii("000123456789")));
            body.AddRange(Tag(0x26, ascii("A12345")));
            body.AddRange(Tag(0x27, ascii("000")));
            body.AddRange(Tag(0x2A, ascii("MERCHANT01")));
            body.AddRange(Tag(0x36, new byte[6]));
            var frame = new List<byte> { 0x01, 0x00, (byte)body.Count };
            frame.AddRange(body);
            frame.Add(frame.Skip(2).Aggregate((a, b) => (byte)(a ^ b)));
            return frame.ToArray();
        }

        public static byte[] FromHex(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
        }
    }

    public class EcrTerminalTests
    {
        private static ePosConnect NewConnection(string dir)
        {
            // Its log folders are the class's own path fields.
            return new ePosConnect { AppDomainpath = dir + "/", getDirectoryPath = dir + "/" };
        }

        [Fact]
        public void PurchaseOverTcpIsApprovedByTheTerminal()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            byte command = 0xFF;
            int replyLength = 0;
            var terminal = new Thread(() =>
            {
                using (TcpClient ecr = listener.AcceptTcpClient())
                {
                    var buffer = new byte[1024];
                    int read = ecr.GetStream().Read(buffer, 0, buffer.Length);
                    byte[] reply = TerminalStandIn.Approve(TerminalStandIn.ParseRequest(buffer.Take(read).ToArray(), out command));
                    ecr.GetStream().Write(reply, 0, reply.Length);
                    replyLength = reply.Length;
                    Thread.Sleep(1000);
                }
            });
            terminal.Start();

            ePosConnect epos = NewConnection(TestDir.Create("bellaren"));
            IePosConnect link = epos;
            link.sendDataTCP("12.50", "7", "01", "127.0.0.1", port.ToString());
            Assert.True(TestDir.WaitFor(() => replyLength > 0 && epos.data.Length >= 3 * replyLength, 10000));
            terminal.Join();
            listener.Stop();

            Assert.Equal(0x00, command);
            string[] result = link.getData().Split('|');
            Assert.Equal("4111111111111111", result[0]);
            Assert.Equal("12.50", result[1]);
            Assert.Equal("000123456789", result[5]);
            Assert.Equal("000", result[7]);
            Assert.Equal("TERM0001", result[8]);
        }

        [Fact]
        public void RefundWithRrnBuildsAFrameTheTerminalAccepts()
        {
            // Refunds go out only on the serial port; with none open the built frame is returned.
            IePosConnect link = NewConnection(TestDir.Create("bellaren"));
            string frame = link.refundRRN("5.00", "8", "000123456789");

            byte command;
            var tags = TerminalStandIn.ParseRequest(TerminalStandIn.FromHex(frame), out command);
            Assert.Equal(0x02, command);
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0x05, 0x00 }, tags["04"]);
            Assert.Equal("000123456789", Encoding.ASCII.GetString(tags["25"]));
            Assert.Equal("0000000000000008", Encoding.ASCII.GetString(tags["81"]));
        }
    }
}
