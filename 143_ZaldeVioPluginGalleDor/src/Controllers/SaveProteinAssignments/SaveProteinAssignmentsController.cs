/*
 * Saves the posted platen-protein assignments by passing them as a list to the plugin's
 * SaveProteinAssignments on a background task. It replies 200 before the save runs. A null body,
 * or assignments that IsNullOrEmpty flags, get 400.
 */
namespace ZaldeVio.Plugin.GalleDor.Controllers.SaveProteinAssignments
{
  using System.Collections.Generic;
  using System.ComponentModel.Composition;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using System.Net;
  using System.Net.Http;
  using System.Web.Http;

  using ZaldeVio.Framework.WebHost;
  using ZaldeVio.Plugin.GalleDor.Extensions;
  using ZaldeVio.Plugin.GalleDor.Model;

  public class SaveProteinAssignmentsController : WebHostController
  {
    [Import]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    public IGalleDorPlugin Plugin;

    [HttpPost]
    public HttpResponseMessage Post(SaveProteinAssignmentsWrapper requestPostWrapper)
    {
      if (requestPostWrapper == null || requestPostWrapper.ProteinAssignments.IsNullOrEmpty())
      {
        return this.CreateResponse(HttpStatusCode.BadRequest, "");
      }

      // ToList sits inside the lambda, so the sequence is turned into a list on the background
      // thread when the task runs, not before the response is sent. The plugin receives that List,
      // not the original enumerable.
      System.Threading.Tasks.TaskEx.Run(() => this.Plugin.SaveProteinAssignments( requestPostWrapper.ProteinAssignments.ToList()));
      return this.CreateResponse(HttpStatusCode.OK, "");
    }
  }

  public class SaveProteinAssignmentsWrapper
  {
    public IEnumerable<PlatenProteinAssignmentModel> ProteinAssignments { get; set; }
  }
}
