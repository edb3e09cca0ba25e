/*
 * Selects a protein for an order by handing the order key and protein key to the plugin's
 * SelectProtein on a background task. It answers 200 immediately, or 400 if the body is missing.
 */
namespace ZaldeVio.Plugin.GalleDor.Controllers.SelectProtein
{
  using System.ComponentModel.Composition;
  using System.Diagnostics.CodeAnalysis;
  using System.Net;
  using System.Net.Http;
  using System.Web.Http;

  using ZaldeVio.Framework.WebHost;

  public class SelectProteinController : WebHostController
  {
    [Import]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    public IGalleDorPlugin Plugin;

    [HttpPost]
    public HttpResponseMessage Post(SelectProteinWrapper requestPostWrapper)
    {
      if (requestPostWrapper == null)
      {
        return this.CreateResponse(HttpStatusCode.BadRequest, "");
      }

      // Both keys are strings and are not checked, so either may reach the plugin as null when the
      // client omits it.
      System.Threading.Tasks.TaskEx.Run(() => this.Plugin.SelectProtein(requestPostWrapper.OrderKey, requestPostWrapper.ProteinKey));
      return this.CreateResponse(HttpStatusCode.OK, "");
    }
  }

  public class SelectProteinWrapper
  {
    public string OrderKey { get; set; }
    public string ProteinKey { get; set; }
  }
}
