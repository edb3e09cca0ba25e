/*
 * Web API POST endpoint that stops one protein by key. It returns 400 when no body is bound and
 * otherwise hands the key to the plugin without waiting.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.GalleDor.Controllers.StopProtein
{
    public class StopProteinController : WebHostController
    {
        [Import] public IGalleDorPlugin Plugin;

        [HttpPost]
        public HttpResponseMessage Post(StopProteinWrapper requestPostWrapper)
        {
            if (requestPostWrapper == null)
                return CreateResponse(HttpStatusCode.BadRequest, "");
            // Started as a background task, so the OK reply says nothing about whether the stop
            // succeeded.
            TaskEx.Run(() => Plugin.StopProtein(requestPostWrapper.ProteinKey));
            return CreateResponse(HttpStatusCode.OK, "");
        }
    }

    public class StopProteinWrapper
    {
        public string ProteinKey { get; set; }
    }
}
