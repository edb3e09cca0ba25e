/*
 * Answers a GET with the plugin's node name, wrapped in RequestDataWrapper and written as JSON.
 * Unlike the POST controllers here, the returned task finishes only after the name has been read.
 */
namespace ZaldeVio.Plugin.GalleDor.Controllers.Name
{
  using System.ComponentModel.Composition;
  using System.Diagnostics.CodeAnalysis;
  using System.Net;
  using System.Web.Http;

  using Newtonsoft.Json;
  using Newtonsoft.Json.Linq;

  using System.Net.Http;

  using ZaldeVio.Framework.WebHost;

  public class NameController : WebHostController
  {
    [Import]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    public IGalleDorPlugin Plugin;

    [HttpGet]
    public System.Threading.Tasks.Task<HttpResponseMessage> Get()
    {
      return System.Threading.Tasks.TaskEx.Run(() =>
      {
        var requestDataWrapper = new RequestDataWrapper<string>(this.Plugin.GetNodeName());
        // Serializing and then parsing into a JObject hands CreateResponse a JSON object rather
        // than a string, so the wrapper's fields go out as real JSON properties.
        return this.CreateResponse(HttpStatusCode.OK, JObject.Parse(JsonConvert.SerializeObject(requestDataWrapper)));
      });
    }
  }
}
