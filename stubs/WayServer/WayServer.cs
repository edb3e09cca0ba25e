// Stand-in for the Way station's XML-RPC server (http://<station>/goform/RPC2) that the STLD consumers poll.
// It serves the STLD logs found as TLD files (<TLD storeId=".." businessDate="yyyyMMdd"><Node id=".."><Event RegId=".." .../>)
// in a folder, read again on each request. "datarequest" makes a job that answers the part of a day's
// log asked for; "Query" returns the job with its payload.
//   datarequest(dataType, businessDay, servicesList, checkpoint, pIIHandlingType, iCypherKey, pIIHandlingID, recordId[, maxEvents])
//   - businessDay empty: the latest day; a day not in the folder: an empty payload.
//   - checkpoint: the number of events of the day already sent; when a checkpoint has no more events after it and a later day exists,
//     the next day is sent from its start.
//   - servicesList: node ids (comma separated) to send; recordId: only events with a higher RegId.
//   - answer: the TLD with checkPoint, hasMoreContent (more events left) and end="true" once a day that has a later
//     day is fully sent.
// "ExecuteWorkflow"(name[, paramName, paramValue]) makes a job whose payload is the workflow's output as the station holds it,
// the file Workflows/<name>.xml of the folder (e.g. WAY_GetPosProductionList: <Production><PosList WayVersion=".."><Pos id=".."
// state=".." online="0|1"/></PosList></Production>); an unknown workflow is a fault.
// Usage: WayServer.exe <url, e.g. http://127.0.0.1:8080/goform/RPC2> <stld folder>
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace WayServer
{
    public class WayServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _folder;
        private readonly ConcurrentDictionary<int, byte[]> _jobs = new ConcurrentDictionary<int, byte[]>();
        private int _lastJob;

        public WayServer(string url, string folder)
        {
            _listener.Prefixes.Add(url.TrimEnd('/') + "/");
            _folder = folder;
        }

        public static void Main(string[] args)
        {
            var server = new WayServer(args[0], args[1]);
            server.Start();
            Console.WriteLine("Way XML-RPC server on {0}, STLD from {1}. Enter ends.", args[0], args[1]);
            Console.ReadLine();
            server.Stop();
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                XElement response;
                try
                {
                    XElement call;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        call = XElement.Parse(reader.ReadToEnd());
                    var args = call.Elements("params").Elements("param").Select(p => p.Element("value"))
                        .Select(v => (v.Elements().FirstOrDefault() ?? v).Value).ToArray();
                    response = new XElement("params", new XElement("param", Answer((string)call.Element("methodName"), args)));
                }
                catch (Exception ex)
                {
                    response = new XElement("fault", Struct(new Dictionary<string, XElement>
                        { { "faultCode", new XElement("int", 1) }, { "faultString", new XElement("string", ex.Message) } }));
                }
                var body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?>" + new XElement("methodResponse", response).ToString(SaveOptions.DisableFormatting));
                context.Response.ContentType = "text/xml";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private XElement Answer(string method, string[] args)
        {
            switch (method)
            {
                case "datarequest":
                    var id = Interlocked.Increment(ref _lastJob);
                    _jobs[id] = Encoding.Default.GetBytes(DataRequest(args[1], args[2], args[3], args[7], args.Length > 8 ? args[8] : ""));
                    return Struct(new Dictionary<string, XElement> { { "id", new XElement("i4", id) } });
                case "ExecuteWorkflow":
                    var workflow = Path.Combine(_folder, "Workflows", args[0] + ".xml");
                    if (!File.Exists(workflow)) throw new ArgumentException("Unknown workflow " + args[0]);
                    var jobId = Interlocked.Increment(ref _lastJob);
                    _jobs[jobId] = File.ReadAllBytes(workflow);
                    return Struct(new Dictionary<string, XElement> { { "id", new XElement("i4", jobId) } });
                case "Query":
                    var job = int.Parse(args[0], CultureInfo.InvariantCulture);
                    byte[] payload;
                    if (!_jobs.TryRemove(job, out payload)) throw new ArgumentException("Unknown job " + job);
                    return Struct(new Dictionary<string, XElement>
                        { { "id", new XElement("i4", job) }, { "payload", new XElement("base64", Convert.ToBase64String(payload)) } });
                default:
                    throw new NotSupportedException("Unknown method " + method);
            }
        }

        private static XElement Struct(Dictionary<string, XElement> members)
        {
            return new XElement("value", new XElement("struct",
                members.Select(m => new XElement("member", new XElement("name", m.Key), new XElement("value", m.Value)))));
        }

        private string DataRequest(string businessDay, string servicesList, string checkpoint, string recordId, string maxEvents)
        {
            var days = Directory.GetFiles(_folder, "*.xml").Select(XElement.Load)
                .OrderBy(d => (string)d.Attribute("businessDate"), StringComparer.Ordinal).ToList();
            if (days.Count == 0) return "";
            var index = string.IsNullOrEmpty(businessDay) ? days.Count - 1 : days.FindIndex(d => (string)d.Attribute("businessDate") == businessDay);
            if (index < 0) return "";
            var nodes = string.IsNullOrEmpty(servicesList) ? null : servicesList.Split(',');
            var minRegId = string.IsNullOrEmpty(recordId) ? -1 : int.Parse(recordId, CultureInfo.InvariantCulture);
            var sent = string.IsNullOrEmpty(checkpoint) ? 0 : int.Parse(checkpoint, CultureInfo.InvariantCulture);
            var events = Events(days[index], nodes, minRegId);
            if (!string.IsNullOrEmpty(checkpoint) && sent >= events.Count && index < days.Count - 1)
            {
                index++;
                sent = 0;
                events = Events(days[index], nodes, minRegId);
            }
            var max = string.IsNullOrEmpty(maxEvents) ? int.MaxValue : int.Parse(maxEvents, CultureInfo.InvariantCulture);
            var part = events.Skip(sent).Take(max).ToList();
            var left = events.Count - sent - part.Count > 0;
            var day = days[index];
            return new XElement("TLD", day.Attributes(),
                new XAttribute("checkPoint", sent + part.Count),
                new XAttribute("hasMoreContent", left ? "true" : "false"),
                new XAttribute("end", !left && part.Count > 0 && index < days.Count - 1 ? "true" : "false"),
                part.GroupBy(e => e.Parent).Select(g => new XElement("Node", g.Key.Attributes(), g))).ToString();
        }

        private static List<XElement> Events(XElement day, string[] nodes, int minRegId)
        {
            return day.Elements("Node").Where(n => nodes == null || nodes.Contains((string)n.Attribute("id")))
                .SelectMany(n => n.Elements("Event")).Where(e => (int?)e.Attribute("RegId") > minRegId).ToList();
        }
    }
}
