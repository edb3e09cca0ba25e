/*
 * Resets a set of proteins on one platen by passing the protein keys and platen key to the
 * plugin's ResetProteins in a background task. It answers 200 at once, or 400 for a null body.
 */
namespace ZaldeVio.Plugin.GalleDor.Controllers.ResetPlaten
{
  using System.ComponentModel.Composition;
  using System.Diagnostics.CodeAnalysis;
  using System.Net;
  using System.Net.Http;
  using System.Web.Http;

  using ZaldeVio.Framework.WebHost;


  public class ResetPlatenController : WebHostController
  {
    [Import]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    public IGalleDorPlugin Plugin;

    [HttpPost]
    public HttpResponseMessage Post(ResetPlatenWrapper requestPostWrapper)
    {
      if (requestPostWrapper == null)
      {
        return this.CreateResponse(HttpStatusCode.BadRequest, "");
      }

      System.Threading.Tasks.TaskEx.Run(() => this.Plugin.ResetProteins(requestPostWrapper.ProteinKey, requestPostWrapper.PlatenKey));
      return this.CreateResponse(HttpStatusCode.OK, "");
    }
  }

  public class ResetPlatenWrapper
  {
    /// <summary>
    /// Several keys are reset in one call. The array is not checked, so it may reach the plugin
    /// null or empty.
    /// </summary>
    public string[] ProteinKey { get; set; }
    public int PlatenKey { get; set; }
  }
}
