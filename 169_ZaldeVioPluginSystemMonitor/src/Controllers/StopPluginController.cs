/*
 * Stops one plugin, chosen by GUID, on a password-checked POST. The body binds to
 * PluginOperationWrapper and the work finishes before the completed task is returned.
 */
using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;
using ZaldeVio.Framework;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.SystemMonitor.Controllers
{
    public class StopPluginController : WebHostController
    {
        [Import]
        internal IPluginOperation PluginOperation { private get; set; }
        [Import]
        internal IAuthentication Authentication { private get; set; }

        [HttpPost]
        public Task<HttpResponseMessage> Post(PluginOperationWrapper wrapper)
        {
            return TaskEx.FromResult(GetResponse(wrapper));
        }

        private HttpResponseMessage GetResponse(PluginOperationWrapper wrapper)
        {
            // Every ArgumentException in this block, from ValidatePassword or from StopPlugin,
            // becomes 401 "Invalid Password"; other exceptions are not caught.
            try
            {
                Authentication.ValidatePassword(wrapper.Password);

                // Reached only when validation returns without throwing.
                PluginOperation.StopPlugin(wrapper.PluginId);

                return CreateResponse(HttpStatusCode.OK, "");
            }
            catch (ArgumentException)
            {
                return CreateResponse(HttpStatusCode.Unauthorized, "Invalid Password");
            }             
        }
    }
}
