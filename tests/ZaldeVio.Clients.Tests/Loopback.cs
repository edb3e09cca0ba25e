using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ZaldeVio.Clients.Tests
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1: records "METHOD path body" of each request and answers with the handler's text.
    /// </summary>
    sealed class Loopback : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        public readonly int Port = FreePort();
        public readonly List<string> Seen = new List<string>();

        public Loopback(Func<HttpListenerContext, string, string> handler)
        {
            _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            _listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    try { ctx = _listener.GetContext(); } catch { return; }
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        try
                        {
                            var body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                            lock (Seen) Seen.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + " " + body);
                            var reply = Encoding.UTF8.GetBytes(handler(ctx, body) ?? "");
                            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                            ctx.Response.Close();
                        }
                        catch { }
                    });
                }
            }) { IsBackground = true }.Start();
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
