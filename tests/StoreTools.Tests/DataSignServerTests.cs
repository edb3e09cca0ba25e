using System.IO;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace StoreTools.Tests
{
    public class DataSignServerTests
    {
        private static string Ask(int port, string request)
        {
            using (var client = new TcpClient("127.0.0.1", port))
            {
                NetworkStream stream = client.GetStream();
                byte[] bytes = Encoding.ASCII.GetBytes(request);
                stream.Write(bytes, 0, bytes.Length);
                var buffer = new byte[1024];
                int read = stream.Read(buffer, 0, buffer.Length);
                return Encoding.ASCII.GetString(buffer, 0, read);
            }
        }

        [Fact]
        public void AnswersStatusAndSignsAFileThroughTheDevice()
        {
            string dir = TestDir.Create("welmemex");
            string receipt = Path.Combine(dir, "receipt.txt");
            File.WriteAllText(receipt, "TOTAL 10.00");
            string abcDir = Path.Combine(dir, "abc");
            string srvId = Path.GetFileName(dir);

            var process = TestDir.Start("mono", "\"" + TestDir.Built("WelmeMex.exe") + "\" " + srvId, dir);
            try
            {
                string portFile = Path.Combine(dir, "npDataSignServer" + srvId + ".dat");
                Assert.True(TestDir.WaitFor(() => File.Exists(portFile) && File.ReadAllText(portFile).Length > 0, 20000));
                int port = int.Parse(File.ReadAllText(portFile));
                // Requests within the first second after start are dropped by the server.
                System.Threading.Thread.Sleep(1500);

                Assert.Equal("0|0|0", Ask(port, "POS~FSL_Status~x~1~<EOF>"));

                string[] reply = Ask(port, "POS~FSL_Command~x~1~A~" + abcDir + "~" + receipt + "~<EOF>").Split('|');
                Assert.Equal("0", reply[0]);
                Assert.Equal("1", reply[1]);
                Assert.Equal("TOTAL 10.00", File.ReadAllText(reply[3]));

                Ask(port, "POS~Exit~x~Exit~<EOF>");
                Assert.True(process.WaitForExit(10000));
            }
            finally
            {
                TestDir.Stop(process);
            }
        }
    }
}
