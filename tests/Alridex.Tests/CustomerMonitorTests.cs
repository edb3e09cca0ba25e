using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Alridex.Tests
{
    /// <summary>060 started as README starts it (needs an X display: xvfb-run -a) and driven by a loopback peer.</summary>
    public class CustomerMonitorTests
    {
        [Fact]
        public void ShowsAHeldOrderAndKeepsServing()
        {
            Assert.False(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")), "WinForms needs a display: run under xvfb-run -a");
            var port = Frames.FreePort();
            var dir = Path.GetDirectoryName(new Uri(typeof(Alridex.CMS.Program).Assembly.CodeBase).LocalPath);
            // -dataDir makes the log facade look for the native npLog.dll, which is absent here.
            var start = new ProcessStartInfo("mono", "Alridex.CMS.exe -port=" + port + " -dataDir=" + Path.GetTempPath())
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var display = Process.Start(start))
            {
                TcpClient peer = null;
                try
                {
                    for (int i = 0; peer == null && i < 50; i++)
                    {
                        try { peer = new TcpClient("127.0.0.1", port); }
                        catch (SocketException) { Thread.Sleep(200); }
                    }
                    if (peer == null)
                    {
                        if (!display.HasExited) display.Kill();
                        Assert.True(false, "the display did not listen: " + display.StandardError.ReadToEnd());
                    }
                    var stream = peer.GetStream();
                    foreach (var payload in new[] { Frames.Init, Frames.Home })
                    {
                        var frame = Frames.Command(payload);
                        stream.Write(frame, 0, frame.Length);
                        Assert.StartsWith("18E3410", Frames.Read(stream));
                    }
                    // A HOME the screen failed on makes the display drop the peer after its next answer.
                    Thread.Sleep(1500);
                    for (int i = 0; i < 2; i++)
                    {
                        var keepAlive = Frames.Command("", "0000001");
                        stream.Write(keepAlive, 0, keepAlive.Length);
                        Assert.StartsWith("18E3410", Frames.Read(stream));
                        Thread.Sleep(500);
                    }
                    Assert.False(display.HasExited);
                }
                finally
                {
                    peer?.Close();
                    if (!display.HasExited) display.Kill();
                }
            }
        }
    }
}
