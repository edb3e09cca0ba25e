/*
 * Exposes database information on GET: the imported IDatabase supplies it, JObjectWrapper
 * serializes it into a camel-cased JSON object, and a 200 response is returned inside an
 * already-completed task.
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
    public class DatabasesController : WebHostController
    {
        [Import]
        internal IDatabase Database;

        public Task<HttpResponseMessage> Get()
        {
            return TaskEx.FromResult<HttpResponseMessage>(CreateResponse(HttpStatusCode.OK, JObjectWrapper.SerializeAndParseAsCamelCase(Database.GetDatabaseInfo())));
        }
    }
}
