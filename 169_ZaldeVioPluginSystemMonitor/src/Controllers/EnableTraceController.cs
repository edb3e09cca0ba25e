/*
 * Turns on tracing for a list of plugin IDs sent by POST. The list is checked for null, then
 * processed on a background task, and a 200 is returned once that task ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.SystemMonitor.Controllers
{
    public class EnableTraceController : WebHostController
    {
        private const string BadRequestMessage = "This method requires a list of Plugin IDs.";

        [Import]
        public ITraceSwitch TraceSwitch { get; set; }

        [HttpPost]
        public Task<HttpResponseMessage> Post(IEnumerable<string> ids)
        {
            if (ids == null)
                return TaskEx.FromResult(CreateResponse(HttpStatusCode.BadRequest, BadRequestMessage));

            // ContinueWith runs whether EnableTraceAsync completes or faults, so the reply is 200
            // in both cases.
            return EnableTraceAsync(ids).ContinueWith(_ => CreateResponse(HttpStatusCode.OK, ""));
        }

        [NonAction]
        private Task EnableTraceAsync(IEnumerable<string> ids)
        {
            return TaskEx.Run(() => EnableTrace(ids));
        }

        [NonAction]
        private void EnableTrace(IEnumerable<string> ids)
        {
            ids.Each(EnableTrace);
        }
        
        [NonAction]
        private void EnableTrace(string id)
        {
            // A blank or whitespace entry calls the parameterless Enable; e.g. ["", "xyz", a GUID]
            // gives Enable(), nothing, then Enable(guid).
            if (string.IsNullOrWhiteSpace(id))
            {
                TraceSwitch.Enable();
                return;
            }    

            Guid pluginId; 
            // Entries that are not valid GUIDs are skipped without any error.
            if (Guid.TryParse(id, out pluginId)) 
            {
                TraceSwitch.Enable(pluginId);
            }
        }
    }
}
