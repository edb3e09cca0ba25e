/*
 * Serves a gzip download of data exported from all known instances. GET passes the full flag to
 * the exporter; the result is zipped and returned as an attachment named after the local instance,
 * a network tag and the local time.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;
using ZaldeVio.Framework;
using ZaldeVio.Framework.WebHost;
using ZaldeVio.Plugin.SystemMonitor.Services;
using ZaldeVio.Plugin.SystemMonitor.Wrappers;

namespace ZaldeVio.Plugin.SystemMonitor.Controllers
{
    public class NetworkDataController : WebHostController
    {
        [Import]
        internal IDataExporter DataExporter;
        [Import]
        internal ISystemStatus SystemStatus;

        [HttpGet]
        public Task<HttpResponseMessage> Get(bool full)
        {
            return TaskEx.FromResult(GetNetworkData(full));
        }

        private HttpResponseMessage GetNetworkData(bool full)
        {
            var network = DataExporter.ExportFromAllKnownInstances(full);
            // Only the local instance's name goes into the file name, e.g. "node1-network-<17
            // digits>.json.gz", even though the data spans every known instance.
            var fileName = "{0}-network-{1}.json.gz".Fmt(SystemStatus.GetInstanceProperties()["instanceName"], DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            var hrm = CreateResponse(HttpStatusCode.OK, "");
            // Replaces the empty content CreateResponse set with the zipped bytes in memory.
            hrm.Content = new StreamContent(new MemoryStream(GZipWrapper.Zip(network)));
            hrm.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-gzip");
            hrm.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = fileName };
            return hrm;
        }        
    }
}
