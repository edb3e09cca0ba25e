// Stand-in for the card payment terminal (a device, not in the tree) that BellaRen (004) talks to over its TCP
// ECR link. It listens on loopback, reads one request frame per connection (01 00, length, FF 01, command,
// DF tags, XOR of length..data), approves a purchase (command 00) with a reply frame of DF tags for the card
// presented, and answers NAK to a frame it cannot read or a command it does not serve. A connection that
// sends nothing (BellaRen's status check only opens the port) gets no answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace EcrTerminal
{
    public class Terminal : IDisposable
    {
        private const byte Nak = 0x15;
        private readonly TcpListener listener;
        private long rrn = 123456788;

        /// <summary>Listens on 127.0.0.1:<paramref name="port"/> (0: any free port, see Port).</summary>
        public Terminal(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get; private set; }

        /// <summary>The command byte of the last request frame read (FF before any).</summary>
        public byte LastCommand { get; private set; } = 0xFF;

        public void Dispose()
        {
            listener.Stop();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient ecr;
                try
                {
                    ecr = listener.AcceptTcpClient();
                }
                // Dispose stops the listener; between two accepts Mono reports that as "Not listening".
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                using (ecr)
                {
                    try
                    {
                        Answer(ecr.GetStream());
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        private void Answer(NetworkStream stream)
        {
            stream.ReadTimeout = 5000;
            var buffer = new byte[1024];
            int read = stream.Read(buffer, 0, buffer.Length);
            if (read == 0)
                return;
            byte[] reply;
            try
            {
                byte command;
                var request = ParseRequest(buffer.Take(read).ToArray(), out command);
                LastCommand = command;
                reply = command == 0x00 && request.ContainsKey("04") ? Approve(request) : new[] { Nak };
            }
            catch (InvalidDataException)
            {
                reply = new[] { Nak };
            }
            stream.Write(reply, 0, reply.Length);
            // The ECR reads the reply asynchronously; the line stays up until it closes it or a second passes.
            stream.ReadTimeout = 1000;
            stream.Read(buffer, 0, buffer.Length);
        }

        /// <summary>Reads a request frame; throws InvalidDataException when it is not one.</summary>
        public static Dictionary<string, byte[]> ParseRequest(byte[] frame, out byte command)
        {
            if (frame.Length < 7 || frame[0] != 0x01 || frame[1] != 0x00 || frame[2] != frame.Length - 4)
                throw new InvalidDataException("not an ECR frame");
            int length = frame[2];
            if (frame[frame.Length - 1] != frame.Skip(2).Take(length + 1).Aggregate((a, b) => (byte)(a ^ b)))
                throw new InvalidDataException("bad check byte");
            if (frame[3] != 0xFF || frame[4] != 0x01)
                throw new InvalidDataException("not a request");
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

        /// <summary>The approval of a purchase: the card read, the amount asked, date, RRN, authorization, response 000.</summary>
        private byte[] Approve(Dictionary<string, byte[]> request)
        {
            byte[] ascii(string s) => Encoding.ASCII.GetBytes(s);
            var body = new List<byte> { 0xFF, 0x01, 0x00 };
            body.AddRange(Tag(0x29, ascii("TERM0001")));
            body.AddRange(Tag(0x02, ascii("4111111111111111")));
            body.AddRange(Tag(0x04, request["04"]));
            body.AddRange(Tag(0x0C, ascii(DateTime.Now.ToString("ddMMyyHHmmss"))));
            body.AddRange(Tag(0x25, ascii(Interlocked.Increment(ref rrn).ToString("D12"))));
            body.AddRange(Tag(0x26, ascii("A12345")));
            body.AddRange(Tag(0x27, ascii("000")));
            body.AddRange(Tag(0x36, new byte[6]));
            // Last, because BellaRen reads the check byte after the frame as part of the last field, and it reads
            // the additional amount (36) as decimal digits only.
            body.AddRange(Tag(0x2A, ascii("MERCHANT01")));
            var frame = new List<byte> { 0x01, 0x00, (byte)body.Count };
            frame.AddRange(body);
            frame.Add(frame.Skip(2).Aggregate((a, b) => (byte)(a ^ b)));
            return frame.ToArray();
        }
    }
}
