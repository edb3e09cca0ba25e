/*
 * Returns the instance properties from ISystemStatus on GET, serialized by JObjectWrapper into a
 * camel-cased JSON object and sent as a 200 in a completed task.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;
using ZaldeVio.Framework.WebHost;
using ZaldeVio.Plugin.SystemMonitor.Wrappers;

namespace ZaldeVio.Plugin.SystemMonitor.Controllers
{
    public class InstancePropertiesController : WebHostController
    {
        [Import]
        internal ISystemStatus SystemStatus;

        [HttpGet]
        public Task<HttpResponseMessage> Get()
        {
            return TaskEx.FromResult(CreateResponse(HttpStatusCode.OK, JObjectWrapper.SerializeAndParseAsCamelCase(SystemStatus.GetInstanceProperties())));
        }
    }
}
