/*
 * Web API POST endpoint that starts a platen. Its wrapper carries an array of protein keys and a
 * platen key, and both are handed to the plugin's StartProtein without waiting for the result.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.GalleDor.Controllers.StartPlaten
{
    public class StartPlatenController : WebHostController
    {
        [Import] public IGalleDorPlugin Plugin;

        [HttpPost]
        public HttpResponseMessage Post(StartPlatenWrapper requestPostWrapper)
        {
            // Returns 400 only when the body could not be bound at all.
            if (requestPostWrapper == null)
                return CreateResponse(HttpStatusCode.BadRequest, "");
            // The whole key array and the platen number go to the plugin in one call; the 200 is
            // returned before that call finishes.
            TaskEx.Run(() => Plugin.StartProtein(requestPostWrapper.ProteinKey, requestPostWrapper.PlatenKey));
            return CreateResponse(HttpStatusCode.OK, "");
        }
    }

    public class StartPlatenWrapper
    {
        public string[] ProteinKey { get; set; }
        public int PlatenKey { get; set; }
    }
}
