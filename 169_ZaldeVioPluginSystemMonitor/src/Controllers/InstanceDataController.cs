/*
 * Serves an export of the current instance's data as a gzip download. GET takes a full flag passed
 * straight to the exporter; the data is zipped, put in a stream and sent as an attachment named
 * after the instance and the local time.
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
    public class InstanceDataController : WebHostController
    {
        [Import]
        internal IDataExporter DataExporter;
        [Import]
        internal ISystemStatus SystemStatus;

        [HttpGet]
        public Task<HttpResponseMessage> Get(bool full)
        {
            return TaskEx.FromResult(GetInstanceData(full));
        }

        private HttpResponseMessage GetInstanceData(bool full)
        {
            var data = DataExporter.ExportFromCurrentInstance(full);
            // The time format yields 17 digits down to the millisecond, so instance "node1" gives
            // "node1-<17 digits>.json.gz".
            var fileName = "{0}-{1}.json.gz".Fmt(SystemStatus.GetInstanceProperties()["instanceName"], DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            var hrm = CreateResponse(HttpStatusCode.OK, "");
            // Replaces the empty body set by CreateResponse with the zipped bytes held in memory.
            hrm.Content = new StreamContent(new MemoryStream(GZipWrapper.Zip(data)));
            hrm.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-gzip");
            hrm.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = fileName };
            return hrm;
        }
    }
}
