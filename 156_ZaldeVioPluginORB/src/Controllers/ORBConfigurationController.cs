/*
 * Serves the parsed display configuration, together with the node name, over HTTP GET.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Plugin.ORB.Configuration;

namespace ZaldeVio.Plugin.ORB.Controllers
{
    public class ORBConfigurationController : ControllerBase
    {
        [Import]
        internal IPluginContext PluginContext;

        [Import]
        internal IConfigurationParse ConfigurationParse;

        [HttpGet]
        public Task<HttpResponseMessage> Get()
        {
            return RunAndResponseAsync(() =>
            {
                var configuration = ConfigurationParse.ParseConfig();
                // Serializes as NodeName plus configuration; it is then parsed back into a JObject
                // so the response body is a JSON object, and an unknown monitor type ends up as a
                // 400 from the base class.
                var configResponse = new { PluginContext.NodeName, configuration };

                return
                    CreateResponse(HttpStatusCode.OK,
                        JObject.Parse(JsonConvert.SerializeObject(configResponse)));
            });
        }
    }
}
