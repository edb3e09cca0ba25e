/*
 * Restarts the microkernel on a POST after checking the password in the
 * EnvironmentOperationWrapper body, replying 200 with an empty body.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.SystemMonitor.Controllers
{
    public class RestartEnvironmentController : WebHostController
    {
        [Import]
        internal IMicrokernel Microkernel { private get; set; }
        [Import]
        internal IAuthentication Authentication { private get; set; }

        [HttpPost]
        public Task<HttpResponseMessage> Post(EnvironmentOperationWrapper wrapper)
        {
            return TaskEx.FromResult(GetResponse(wrapper));
        }

        private HttpResponseMessage GetResponse(EnvironmentOperationWrapper wrapper)
        {
            // Unlike the plugin controllers there is no catch, so a failed check throws out of the
            // method and Restart is never called.
            Authentication.ValidatePassword(wrapper.Password);

            Microkernel.Restart();

            return CreateResponse(HttpStatusCode.OK, "");
        }
    }
}
