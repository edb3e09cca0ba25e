/*
 * Answers GET with a JSON object holding only the current ALRIDEX name, taken from the plugin
 * state.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Contracts.ALRIDEX;
using ZaldeVio.Plugin.ALRIDEX.Json;
using ZaldeVio.Framework.WebHost;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Plugin.ALRIDEX.Controllers
{
    public class AlridexNameController : WebHostController
    {
        [Import] internal IAlridexPlugin AlridexPlugin;

        [HttpGet]
        public Task<HttpResponseMessage> Get()
        {
            return Task.Factory.StartNew(() =>
            {
                // An anonymous object keeps the rest of the state out of the response, and the
                // shared serializer keeps the property name AlridexName.
                var data = new { AlridexName = AlridexPlugin.GetAlridexState().AlridexName };
                return CreateResponse(HttpStatusCode.OK, JObject.FromObject(data, AlridexJsonSerializerSettings.DefaultJsonSerializer));
            });
        }
    }
}
