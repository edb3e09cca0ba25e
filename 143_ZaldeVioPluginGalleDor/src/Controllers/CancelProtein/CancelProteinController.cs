/*
 * Web API POST endpoint that cancels one protein by its key. It answers 400 when no body could be
 * bound, and otherwise passes the key to the imported plugin.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.GalleDor.Controllers.CancelProtein
{
    public class CancelProteinController : WebHostController
    {
        /// <summary>
        /// Filled in by MEF composition; it must be set before a request reaches Post.
        /// </summary>
        [Import] public IGalleDorPlugin Plugin;

        [HttpPost]
        public HttpResponseMessage Post(CancelProteinWrapper requestPostWrapper)
        {
            if (requestPostWrapper == null)
                return CreateResponse(HttpStatusCode.BadRequest, "");
            // The task is started and not awaited, so the 200 goes out before the cancel runs, and
            // any failure never reaches the caller.
            TaskEx.Run(() => Plugin.CancelProtein(requestPostWrapper.ProteinKey));
            return CreateResponse(HttpStatusCode.OK, "");
        }
    }

    public class CancelProteinWrapper
    {
        public string ProteinKey { get; set; }
    }
}
