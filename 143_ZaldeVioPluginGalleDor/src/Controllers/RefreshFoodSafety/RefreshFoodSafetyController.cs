/*
 * Starts the plugin's RefreshFoodSafety in the background for a POST with no body, and returns 200
 * "OK" before it completes. Errors inside the refresh are not reported to the caller.
 */
namespace ZaldeVio.Plugin.GalleDor.Controllers.RefreshFoodSafety
{
  using System.ComponentModel.Composition;
  using System.Diagnostics.CodeAnalysis;
  using System.Net;
  using System.Net.Http;
  using System.Web.Http;
  using ZaldeVio.Framework.WebHost;

  public class RefreshFoodSafetyController : WebHostController
  {
    [Import]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    public IGalleDorPlugin Plugin;

    [HttpPost]
    public HttpResponseMessage Post()
    {
      System.Threading.Tasks.TaskEx.Run(() => this.Plugin.RefreshFoodSafety());
      return this.CreateResponse(HttpStatusCode.OK, "OK");
    }
  }
}
