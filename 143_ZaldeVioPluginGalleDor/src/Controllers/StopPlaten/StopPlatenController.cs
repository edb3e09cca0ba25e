/*
 * Web API POST endpoint that stops several proteins at once. It reuses StopPlatenWrapper from the
 * StopProtein namespace and passes its key array to the plugin's StopProteins in the background.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Framework.WebHost;
using ZaldeVio.Plugin.GalleDor.Controllers.StopProtein;

namespace ZaldeVio.Plugin.GalleDor.Controllers.StopPlaten
{
    public class StopPlatenController : WebHostController
    {
        [Import] public IGalleDorPlugin Plugin;

        [HttpPost]
        public HttpResponseMessage Post(StopPlatenWrapper requestPostWrapper)
        {
            // Rejects only a missing body; a null key array is passed on unchanged.
            if (requestPostWrapper == null)
                return CreateResponse(HttpStatusCode.BadRequest, "");
            // The 200 does not wait for the proteins to stop.
            TaskEx.Run(() => Plugin.StopProteins(requestPostWrapper.ProteinKey));
            return CreateResponse(HttpStatusCode.OK, "");
        }
    }
}
