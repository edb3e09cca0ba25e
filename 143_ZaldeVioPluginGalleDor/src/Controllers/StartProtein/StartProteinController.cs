/*
 * Web API POST endpoint that starts cooking one protein on a given platen. It checks that a body
 * was bound, then forwards the key and platen number to the plugin in the background.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.GalleDor.Controllers.StartProtein
{
    public class StartProteinController : WebHostController
    {
        [Import] public IGalleDorPlugin Plugin;

        [HttpPost]
        public HttpResponseMessage Post(StartProteinWrapper requestPostWrapper)
        {
            // The properties are not validated; a missing key arrives at the plugin as null.
            if (requestPostWrapper == null)
                return CreateResponse(HttpStatusCode.BadRequest, "");
            // Fire-and-forget: the response is OK even if starting the protein later fails.
            TaskEx.Run(() => Plugin.StartProtein(requestPostWrapper.ProteinKey, requestPostWrapper.PlatenKey));
            return CreateResponse(HttpStatusCode.OK, "");
        }
    }

    public class StartProteinWrapper
    {
        public string ProteinKey { get; set; }
        public int PlatenKey { get; set; }
    }
}
