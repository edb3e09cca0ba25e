/*
 * Web API POST endpoint that starts a protein by hand from a cell number, not from a protein key.
 * The number is forwarded to the plugin on a background task.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.GalleDor.Controllers.StartProteinManually
{
    public class StartProteinManuallyController : WebHostController
    {
        [Import] public IGalleDorPlugin Plugin;

        [HttpPost]
        public HttpResponseMessage Post(StartProteinManuallyWrapper requestPostWrapper)
        {
            // A body without a Cell value still binds, with Cell defaulting to 0.
            if (requestPostWrapper == null)
                return CreateResponse(HttpStatusCode.BadRequest, "");
            // Not awaited, so the client only learns that the request was accepted.
            TaskEx.Run(() => Plugin.StartProteinManually(requestPostWrapper.Cell));
            return CreateResponse(HttpStatusCode.OK, "");
        }
    }

    public class StartProteinManuallyWrapper
    {
        public int Cell { get; set; }
    }
}
