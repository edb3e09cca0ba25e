/*
 * Answers GET with the plugin's full current state as JSON, serialized on a worker task.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Contracts.ALRIDEX;
using ZaldeVio.Contracts.ALRIDEX.Model;
using ZaldeVio.Plugin.ALRIDEX.Json;
using ZaldeVio.Framework.WebHost;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Plugin.ALRIDEX.Controllers
{
    public class AlridexStateController : WebHostController
    {
        [Import]
        internal IAlridexPlugin AlridexPlugin;

        [HttpGet]
        public Task<HttpResponseMessage> Get()
        {
            return Task.Factory.StartNew(() =>
            {
                AlridexState alridexState = AlridexPlugin.GetAlridexState();
                // Uses the shared serializer, so enum members appear as their names rather than as
                // numbers.
                return CreateResponse(HttpStatusCode.OK, JObject.FromObject(alridexState, AlridexJsonSerializerSettings.DefaultJsonSerializer));
            });
        }
    }
}
