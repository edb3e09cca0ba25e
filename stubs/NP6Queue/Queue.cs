// Stand-in for the NP6 POS engine's local HTTP queue (a host program, not in the tree) that 009
// ZaldeVio.Lib.NP6HttpBridge posts to at http://127.0.0.1:{port}/{prefix}/. It reads each queue element
// ({"Method","Parameters","ContextIndex","QueueType"}) and answers {"SuccessfulExecution","Result"}: the
// "sessioncontext" queue keeps named values (set/get), the "helper" queue keeps the quantity
// (setQuantity/getQuantity/resetQuantity) and the saved manager id (setSavedManagerId saves the manager who
// last authorized, getSavedManagerId reads it); any other element is answered as not executed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NP6Queue
{
    public class Queue : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string> session = new Dictionary<string, string>();
        private int quantity = 1;
        private string savedManagerId = "";

        /// <summary>The manager who last authorized an operation on the POS.</summary>
        public string LastAuthManagerId = "";

        /// <summary>Queue elements received, as posted.</summary>
        public readonly List<string> Received = new List<string>();

        public int Port { get; }

        public Queue(string prefix)
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/" + prefix + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                var body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                string result;
                lock (Received)
                {
                    Received.Add(body);
                    result = Execute(JObject.Parse(body));
                }
                var reply = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { SuccessfulExecution = result != null, Result = result ?? "" }));
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                ctx.Response.Close();
            }
        }

        private string Execute(JObject element)
        {
            var args = (JArray)element["Parameters"] ?? new JArray();
            switch ((string)element["QueueType"] + "/" + (string)element["Method"])
            {
                case "sessioncontext/set":
                    session[(string)args[0]] = (string)args[1];
                    return "true";
                case "sessioncontext/get":
                    return session.TryGetValue((string)args[0], out var value) ? value : "";
                case "helper/setQuantity":
                    quantity = (int)args[0];
                    return quantity.ToString();
                case "helper/getQuantity":
                    return quantity.ToString();
                case "helper/resetQuantity":
                    quantity = 1;
                    return "";
                case "helper/setSavedManagerId":
                    savedManagerId = LastAuthManagerId;
                    return "true";
                case "helper/getSavedManagerId":
                    return savedManagerId;
                default:
                    return null;
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
