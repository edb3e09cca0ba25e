/*
 * Web API POST endpoint with no body that tells the plugin to toggle its mode and replies OK right
 * away.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.GalleDor.Controllers.ToggleMode
{
    public class ToggleModeController : WebHostController
    {
        [Import] public IGalleDorPlugin Plugin;

        [HttpPost]
        public HttpResponseMessage Post()
        {
            // Nothing is validated, and the toggle runs unawaited after the response is built.
            TaskEx.Run(() => Plugin.ToggleMode());
            return CreateResponse(HttpStatusCode.OK, "OK");
        }
    }
}
