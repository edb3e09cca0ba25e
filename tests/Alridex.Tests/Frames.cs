using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Alridex.Tests
{
    /// <summary>The display's peer side: builds command frames and reads the display's answers.</summary>
    static class Frames
    {
        /// <summary>Token, eight hex digits of the whole frame length, then the payload.</summary>
        public static byte[] Command(string payload, string token = "3173BDE")
        {
            return Encoding.UTF8.GetBytes(token + (15 + Encoding.UTF8.GetByteCount(payload)).ToString("X8") + payload);
        }

        /// <summary>Reads one answer frame (its length counts the whole frame); null when the display closed the connection.</summary>
        public static string Read(NetworkStream stream)
        {
            var header = ReadBytes(stream, 15);
            if (header == null) return null;
            var text = Encoding.UTF8.GetString(header);
            var body = ReadBytes(stream, System.Convert.ToInt32(text.Substring(7, 8), 16) - 15);
            return body == null ? null : text + Encoding.UTF8.GetString(body);
        }

        static byte[] ReadBytes(NetworkStream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
            {
                try { n = stream.Read(buffer, read, count - read); }
                catch (IOException) { return null; }
                if (n == 0) return null;
            }
            return buffer;
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public const string Init = "<ALRIDEX><Command id=\"INIT\"><Property name=\"OrderIDDigits\" value=\"3\"/></Command></ALRIDEX>";

        /// <summary>An order being served (prodStatus has PROD_STATUS_SERVED) and a held order with two lines.</summary>
        public const string Home =
            "<ALRIDEX><Command id=\"HOME\"/><ALRIDEXInfo><QUE alias=\"FC1\"/></ALRIDEXInfo><Orders>" +
            "<UnservedOrders><Order key=\"POS0001:10\" major=\"7\" registerId=\"003\" prodStatus=\"1024\" trackStatus=\"0\"/></UnservedOrders>" +
            "<HeldOrders><Order key=\"POS0002:11\" major=\"12\" registerId=\"2\" prodStatus=\"2\" trackStatus=\"2\" totalAmount=\"9.50\" totalTax=\"0.76\" total=\"10.26\">" +
            "<Item qty=\"2\" name=\"Burger\" level=\"0\" type=\"Product\"/><Item qty=\"1\" name=\"Onion\" level=\"1\" type=\"Grill\" grillType=\"NO\"/></Order></HeldOrders>" +
            "</Orders></ALRIDEX>";
    }
}
