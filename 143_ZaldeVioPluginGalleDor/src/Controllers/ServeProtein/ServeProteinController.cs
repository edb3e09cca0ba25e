/*
 * Web API POST endpoint that serves a single protein onto a platen. The key and platen number go
 * to the plugin's ServeProtein on a background task, and the caller gets an immediate response.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.GalleDor.Controllers.ServeProtein
{
    public class ServeProteinController : WebHostController
    {
        [Import] public IGalleDorPlugin Plugin;

        [HttpPost]
        public HttpResponseMessage Post(ServeProteinWrapper requestPostWrapper)
        {
            // Only a wholly missing body is rejected; a null key or a platen of 0 is passed on as
            // given.
            if (requestPostWrapper == null)
                return CreateResponse(HttpStatusCode.BadRequest, "");
            // The task is not awaited, so the outcome and any exception stay on the server side.
            TaskEx.Run(() => Plugin.ServeProtein(requestPostWrapper.ProteinKey, requestPostWrapper.PlatenKey));
            return CreateResponse(HttpStatusCode.OK, "");
        }
    }

    public class ServeProteinWrapper
    {
        public string ProteinKey { get; set; }
        public int PlatenKey { get; set; }
    }
}
