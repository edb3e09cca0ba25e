/*
 * Cancels and stops a platen by giving its key and a list of protein keys to the plugin's
 * CancelAndStopPlaten in a background task. The 200 reply goes out as soon as the task is started,
 * and a null body gets 400.
 */
namespace ZaldeVio.Plugin.GalleDor.Controllers.CancelPlaten
{
  using System.ComponentModel.Composition;
  using System.Diagnostics.CodeAnalysis;

  using System.Net;
  using System.Net.Http;
  using System.Web.Http;
  using ZaldeVio.Framework.WebHost;

  public class CancelPlatenController : WebHostController
  {
    [Import]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    public IGalleDorPlugin Plugin;

    [HttpPost]
    public HttpResponseMessage Post(CancelPlatenWrapper requestPostWrapper)
    {
      if (requestPostWrapper == null)
      {
        return this.CreateResponse(HttpStatusCode.BadRequest, "");
      }

      System.Threading.Tasks.TaskEx.Run(() => this.Plugin.CancelAndStopPlaten(requestPostWrapper.PlatenKey, requestPostWrapper.ProteinKey));
      return this.CreateResponse(HttpStatusCode.OK, "");
    }
  }

  public class CancelPlatenWrapper
  {
    /// <summary>
    /// An array, so several proteins go in one call. If the client leaves it out, it reaches the
    /// plugin as null.
    /// </summary>
    public string[] ProteinKey { get; set; }
    public int PlatenKey { get; set; }
  }
}
