/*
 * Hands a manually added protein (its code, cell and platen key) to the plugin's AddManualProtein
 * on a background task. It replies 200 at once, so the caller never waits for the result or sees
 * it. A null body gets 400.
 */
namespace ZaldeVio.Plugin.GalleDor.Controllers.AddManualProtein
{
  using System.ComponentModel.Composition;
  using System.Diagnostics.CodeAnalysis;
  using System.Net;
  using System.Net.Http;
  using System.Web.Http;

  using ZaldeVio.Framework.WebHost;

  /// <summary>
  /// Request body for this POST. All three fields are ints, so a field the client leaves out binds
  /// as 0, not null.
  /// </summary>
  public class AddManualProteinWrapper
  {
    public int ProteinCode { get; set; }
    public int Cell { get; set; }
    public int PlatenKey { get; set; }
  }

  public class AddManualProteinController : WebHostController
  {
    [Import]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    public IGalleDorPlugin Plugin;

    [HttpPost]
    public HttpResponseMessage Post(AddManualProteinWrapper requestPostWrapper)
    {
      if (requestPostWrapper == null)
      {
        return this.CreateResponse(HttpStatusCode.BadRequest, "");
      }

      System.Threading.Tasks.TaskEx.Run(() => this.Plugin.AddManualProtein(requestPostWrapper.ProteinCode, requestPostWrapper.Cell, requestPostWrapper.PlatenKey));
      return this.CreateResponse(HttpStatusCode.OK, "");
    }
  }
}
