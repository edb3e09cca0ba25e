/*
 * Web API POST endpoint that serves several proteins onto one platen. It binds the protein keys
 * and the platen key from the body and forwards both to the plugin without waiting for the result.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.GalleDor.Controllers.ServePlaten
{
    public class ServePlatenController : WebHostController
    {
        [Import] public IGalleDorPlugin Plugin;

        [HttpPost]
        public HttpResponseMessage Post(ServePlatenWrapper requestPostWrapper)
        {
            // A null wrapper means the body was missing or could not be bound; the keys inside are
            // not checked here.
            if (requestPostWrapper == null)
                return CreateResponse(HttpStatusCode.BadRequest, "");
            // Runs as a fire-and-forget task, so the OK response does not mean the proteins were
            // served.
            TaskEx.Run(() => Plugin.ServePlaten(requestPostWrapper.ProteinKeys, requestPostWrapper.PlatenKey));
            return CreateResponse(HttpStatusCode.OK, "");
        }
    }

    public class ServePlatenWrapper
    {
        public string[] ProteinKeys { get; set; }
        public int PlatenKey { get; set; }
    }
}
