// Stand-in for the WinEPTS pinpad agent (WE_Client.exe with its pinpad, not in the tree) that JalreNia (032)
// talks to over UDP. It listens on loopback. Every datagram starts with a 21-byte header (code, node, port,
// group, transaction). A ping (205) gets a raw ACK (210). A message to WinEPTS (201) carries a length, a message
// code, an operation and a CRC-16 (poly A001, low byte first): an authorization (A1) for a payment (B0) is
// approved with a receipt (message code B0) for its amount, cashier and receipt number; a void (B2) voids the
// last payment with a receipt of message code B2; a void with no payment to void, another operation or a bad
// CRC gets an error (A4) with its text. The POS's receipt ACK (AC) gets no answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WinEptsAgent
{
    public class Agent : IDisposable
    {
        private const int HeaderLength = 21;
        private readonly UdpClient socket;
        private int transaction;
        private int payments;
        private string lastPayment;

        /// <summary>Listens on 127.0.0.1:<paramref name="port"/> (0: any free port, see Port).</summary>
        public Agent(int port)
        {
            socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            Port = ((IPEndPoint)socket.Client.LocalEndPoint).Port;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get; private set; }

        public void Dispose()
        {
            socket.Close();
        }

        private void Serve()
        {
            while (true)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] message;
                try
                {
                    message = socket.Receive(ref from);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return;
                }
                byte[] reply = null;
                try
                {
                    reply = Answer(message);
                }
                catch (FormatException)
                {
                }
                if (reply != null)
                    socket.Send(reply, reply.Length, from);
            }
        }

        private byte[] Answer(byte[] message)
        {
            if (message.Length < HeaderLength)
                return null;
            string header = Encoding.ASCII.GetString(message, 0, HeaderLength);
            string code = header.Substring(0, 3);
            if (code == "205")
                return Encoding.ASCII.GetBytes("210" + header.Substring(3));
            if (code != "201")
                return null;
            byte[] data = message.Skip(HeaderLength).ToArray();
            if (data.Length < 5 || !Crc(data.Take(data.Length - 2)).SequenceEqual(data.Skip(data.Length - 2)))
                return Error(header, "BAD CRC");
            if (data[2] == 0xAC)
                return null;
            if (data[2] != 0xA1)
                return Error(header, "UNKNOWN MESSAGE");
            if (data[3] == 0xB0)
            {
                lastPayment = Encoding.ASCII.GetString(data, 5, 9);
                payments++;
                string cashier = Encoding.ASCII.GetString(data, 15, 8), receipt = Encoding.ASCII.GetString(data, 23, 8);
                return Receipt(header, 0xB0, data[4], lastPayment, "AUTH" + payments.ToString("D8"), "SALE " + lastPayment + " CASHIER " + cashier + " RECEIPT " + receipt + " APPROVED");
            }
            if (data[3] == 0xB2)
            {
                if (lastPayment == null)
                    return Error(header, "NO TRANSACTION TO VOID");
                byte[] receipt = Receipt(header, 0xB2, 0x57, lastPayment, "VOID" + payments.ToString("D8"), "VOID " + lastPayment + " DONE");
                lastPayment = null;
                return receipt;
            }
            return Error(header, "OPERATION NOT SUPPORTED");
        }

        private byte[] Receipt(string request, byte messageCode, byte currency, string amount, string authorization, string text)
        {
            DateTime now = DateTime.Now;
            var data = new List<byte> { 0, 0, messageCode, (byte)int.Parse(request.Substring(8, 5)), currency };
            data.AddRange(Encoding.ASCII.GetBytes(amount + "0" + "STORE" + request.Substring(3, 5).PadLeft(10, '0') + "TERM0001" +
                                                  (transaction + 1).ToString("D8") + authorization + now.ToString("yyyyMMdd") + now.ToString("HHmmss")));
            data.Add(4);
            data.AddRange(Encoding.ASCII.GetBytes("1234"));
            data.AddRange(new byte[] { 0, (byte)text.Length });
            data.AddRange(Encoding.ASCII.GetBytes(text));
            data.AddRange(new byte[] { 0, 0 });
            return Frame(request, data);
        }

        private byte[] Error(string request, string text)
        {
            var data = new List<byte> { 0, 0, 0xA4 };
            data.AddRange(Encoding.ASCII.GetBytes(text));
            return Frame(request, data);
        }

        /// <summary>Header 200 with the request's node, port and group, then the data with its length (big-endian,
        /// CRC not counted) and CRC.</summary>
        private byte[] Frame(string request, List<byte> data)
        {
            data[0] = (byte)(data.Count >> 8);
            data[1] = (byte)data.Count;
            transaction++;
            var frame = new List<byte>(Encoding.ASCII.GetBytes("200" + request.Substring(3, 13) + transaction.ToString("D5")));
            frame.AddRange(data);
            frame.AddRange(Crc(data));
            return frame.ToArray();
        }

        private static byte[] Crc(IEnumerable<byte> data)
        {
            ushort crc = 0;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
            }
            return new[] { (byte)crc, (byte)(crc >> 8) };
        }
    }
}
