/*
 * Queues the plugin's AddManualProteinToPlaten with the posted protein code and platen key, then
 * returns 200 without waiting. Only a missing body is turned away, with 400.
 */
namespace ZaldeVio.Plugin.GalleDor.Controllers.AddManualProteinToPlaten
{
  using System.ComponentModel.Composition;
  using System.Diagnostics.CodeAnalysis;
  using System.Net;
  using System.Net.Http;
  using System.Web.Http;

  using ZaldeVio.Framework.WebHost;

  public class AddManualProteinToPlatenWrapper
  {
    public int PlatenKey { get; set; }
    public int ProteinCode { get; set; }
  }

  public class AddManualProteinToPlatenController : WebHostController
  {
    [Import]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    public IGalleDorPlugin Plugin;

    [HttpPost]
    public HttpResponseMessage Post(AddManualProteinToPlatenWrapper requestPostWrapper)
    {
      if (requestPostWrapper == null)
      {
        return this.CreateResponse(HttpStatusCode.BadRequest, "");
      }

      // The plugin gets protein code first and platen key second, the reverse of the wrapper's
      // property order, so keep the arguments in line with that signature when editing.
      System.Threading.Tasks.TaskEx.Run(() => this.Plugin.AddManualProteinToPlaten(requestPostWrapper.ProteinCode, requestPostWrapper.PlatenKey));
      return this.CreateResponse(HttpStatusCode.OK, "");
    }
  }
}
