/*
 * Lists plugins on GET: IPluginOperation supplies them, JArrayWrapper turns them into a
 * camel-cased JSON array, and a 200 is returned in a completed task.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;
using ZaldeVio.Framework.WebHost;
using ZaldeVio.Plugin.SystemMonitor.Wrappers;

namespace ZaldeVio.Plugin.SystemMonitor.Controllers
{
    public class PluginsController : WebHostController
    {
        [Import]
        internal IPluginOperation PluginOperation;

        public Task<HttpResponseMessage> Get()
        {
            return TaskEx.FromResult(CreateResponse(HttpStatusCode.OK, JArrayWrapper.SerializeAndParseAsCamelCase(PluginOperation.GetPlugins())));
        }
    }
}
