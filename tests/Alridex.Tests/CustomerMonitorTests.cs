using System;
using System.Diagnostics;
using System.Drawing;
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
            RunDisplay((display, port) =>
            {
                using (var peer = Connect(display, port))
                {
                    var stream = peer.GetStream();
                    Exchange(stream, Frames.Init, Frames.Home);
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
            });
        }

        [Fact]
        public void ServesTheNextClientAfterOneClosesOrIsDropped()
        {
            RunDisplay((display, port) =>
            {
                using (var first = Connect(display, port))
                    Exchange(first.GetStream(), Frames.Init, Frames.Home);
                Thread.Sleep(500);
                using (var second = Connect(display, port))
                {
                    // A length shorter than the header makes the display drop this peer.
                    var shortFrame = System.Text.Encoding.UTF8.GetBytes("3173BDE0000000A<ALRIDEX/>");
                    second.GetStream().Write(shortFrame, 0, shortFrame.Length);
                    Assert.Null(Frames.Read(second.GetStream()));
                }
                Thread.Sleep(500);
                using (var third = Connect(display, port))
                    Exchange(third.GetStream(), Frames.Init, Frames.Home);
                Assert.False(display.HasExited);
            });
        }

        [Fact]
        public void DrawsTheHeldOrdersTotals()
        {
            // An X server of its own, so that no window of another test program covers the labels in the capture.
            var screenName = ":" + (100 + Process.GetCurrentProcess().Id % 400);
            var original = Environment.GetEnvironmentVariable("DISPLAY");
            using (var server = Process.Start(new ProcessStartInfo("Xvfb", screenName + " -screen 0 1024x768x24 -nolisten tcp") { UseShellExecute = false }))
            try
            {
                Thread.Sleep(1500);
                Environment.SetEnvironmentVariable("DISPLAY", screenName);
                DrawTotals();
            }
            finally
            {
                Environment.SetEnvironmentVariable("DISPLAY", original);
                server.Kill();
            }
        }

        static void DrawTotals()
        {
            RunDisplay((display, port) =>
            {
                using (var peer = Connect(display, port))
                {
                    // Only the Sub-Total, Tax and TOTAL rows are drawn in blue.
                    var init = Frames.Init.Replace("</Command>",
                        "<Property name=\"heldCustomerSubTotalFontColor\" value=\"#0000FF\"/><Property name=\"heldCustomerTaxFontColor\" value=\"#0000FF\"/>" +
                        "<Property name=\"heldCustomerTotalFontColor\" value=\"#0000FF\"/></Command>");
                    Exchange(peer.GetStream(), init, Frames.Home);
                    Thread.Sleep(2000);
                    int blue = 0;
                    using (var screen = new Bitmap(1024, 768))
                    {
                        using (var g = Graphics.FromImage(screen))
                            g.CopyFromScreen(0, 0, 0, 0, screen.Size);
                        for (int x = 0; x < screen.Width; x++)
                            for (int y = 0; y < screen.Height; y++)
                                if (screen.GetPixel(x, y).ToArgb() == Color.Blue.ToArgb()) blue++;
                    }
                    Assert.True(blue > 100, blue + " blue pixels");
                }
            });
        }

        static void RunDisplay(Action<Process, int> drive)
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
                try { drive(display, port); }
                finally { if (!display.HasExited) display.Kill(); }
            }
        }

        static TcpClient Connect(Process display, int port)
        {
            for (int i = 0; i < 50; i++)
            {
                try { return new TcpClient("127.0.0.1", port) { ReceiveTimeout = 10000 }; }
                catch (SocketException) { Thread.Sleep(200); }
            }
            if (!display.HasExited) display.Kill();
            Assert.True(false, "the display did not listen: " + display.StandardError.ReadToEnd());
            return null;
        }

        /// <summary>Sends each command and checks that the display acknowledges it.</summary>
        static void Exchange(NetworkStream stream, params string[] payloads)
        {
            foreach (var payload in payloads)
            {
                var frame = Frames.Command(payload);
                stream.Write(frame, 0, frame.Length);
                Assert.StartsWith("18E3410", Frames.Read(stream));
            }
        }
    }
}
