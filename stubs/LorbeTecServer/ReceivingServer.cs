// Stand-in for the store's receiving server (not in the tree) that LorbeTec (030) sends its
// pipe-delimited H|, L| and Z| records to. It listens on loopback only, appends each record to a
// file and answers "yazildi$#$" once the record is stored, "yazilamadi$#$" when it cannot store it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LorbeTecServer
{
    public class ReceivingServer
    {
        private readonly TcpListener listener;
        private readonly string recordFile;
        private readonly object fileLock = new object();

        public ReceivingServer(int port, string recordFile)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.recordFile = recordFile;
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Handle(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Handle(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StringBuilder record = new StringBuilder();
                byte[] buffer = new byte[4096];
                int read;
                while (record.ToString().IndexOf("$#$", StringComparison.Ordinal) < 0 && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    record.Append(Encoding.ASCII.GetString(buffer, 0, read));

                string answer = "yazilamadi$#$";
                try
                {
                    lock (fileLock)
                        File.AppendAllText(recordFile, record.ToString() + Environment.NewLine);
                    answer = "yazildi$#$";
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
                byte[] reply = Encoding.ASCII.GetBytes(answer);
                stream.Write(reply, 0, reply.Length);
            }
        }

        /// <summary>
        /// LorbeTecServer.exe port recordFile: serves until the process is stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            ReceivingServer server = new ReceivingServer(int.Parse(args[0]), args[1]);
            server.Start();
            Console.WriteLine("Receiving LorbeTec records on 127.0.0.1:" + server.Port + " into " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
