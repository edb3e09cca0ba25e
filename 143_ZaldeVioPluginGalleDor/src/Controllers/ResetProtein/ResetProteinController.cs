/*
 * Resets a single protein on a platen through the plugin's ResetProtein, run on a background task.
 * The reply is 200 as soon as the task starts, and 400 when the body is null.
 */
namespace ZaldeVio.Plugin.GalleDor.Controllers.ResetProtein
{
  using System.ComponentModel.Composition;
  using System.Diagnostics.CodeAnalysis;
  using System.Net;
  using System.Net.Http;
  using System.Web.Http;

  using ZaldeVio.Framework.WebHost;

  public class ResetProteinController : WebHostController
  {
    [Import]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    public IGalleDorPlugin Plugin;

    [HttpPost]
    public HttpResponseMessage Post(ResetProteinWrapper requestPostWrapper)
    {
      if (requestPostWrapper == null)
      {
        return this.CreateResponse(HttpStatusCode.BadRequest, "");
      }

      System.Threading.Tasks.TaskEx.Run(() => this.Plugin.ResetProtein(requestPostWrapper.ProteinKey, requestPostWrapper.PlatenKey));
      return this.CreateResponse(HttpStatusCode.OK, "");
    }
  }

  public class ResetProteinWrapper
  {
    public string ProteinKey { get; set; }
    /// <summary>
    /// Only the wrapper is checked for null, so a missing ProteinKey is passed on as null and a
    /// missing PlatenKey as 0.
    /// </summary>
    public int PlatenKey { get; set; }
  }
}
