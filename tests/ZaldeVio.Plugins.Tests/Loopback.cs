using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace ZaldeVio.Plugins.Tests
{
    internal static class Loopback
    {
        /// <summary>
        /// A stand-in server at url (on 127.0.0.1): answers each request with answer(request, body) as (status, text),
        /// sent as XML when the text starts with '&lt;', else as JSON. Disposing the listener stops it.
        /// </summary>
        public static HttpListener Serve(string url, Func<HttpListenerRequest, string, Tuple<int, string>> answer)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext call;
                    try { call = listener.GetContext(); } catch (Exception) { return; }
                    var reply = answer(call.Request, new StreamReader(call.Request.InputStream).ReadToEnd());
                    var bytes = Encoding.UTF8.GetBytes(reply.Item2);
                    call.Response.StatusCode = reply.Item1;
                    call.Response.ContentType = reply.Item2.StartsWith("<") ? "text/xml; charset=utf-8" : "application/json";
                    call.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    call.Response.Close();
                }
            });
            return listener;
        }
    }
}
