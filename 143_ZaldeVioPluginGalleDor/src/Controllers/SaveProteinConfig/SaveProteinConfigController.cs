/*
 * Forwards a sequence of FoodSafetyConfig entries to the plugin's SaveProteinConfig in a
 * background task and returns 200 without waiting. Only a null wrapper is refused, with 400.
 */
namespace ZaldeVio.Plugin.GalleDor.Controllers.SaveProteinConfig
{
  using System.Collections.Generic;
  using System.ComponentModel.Composition;
  using System.Diagnostics.CodeAnalysis;
  using System.Net;
  using System.Net.Http;
  using System.Web.Http;

  using ZaldeVio.Contracts.TalvoNo.Config;
  using ZaldeVio.Framework.WebHost;


  public class SaveProteinConfigController : WebHostController
  {
    [Import]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    public IGalleDorPlugin Plugin;

    [HttpPost]
    public HttpResponseMessage Post(SaveProteinConfigWrapper requestPostWrapper)
    {
      if (requestPostWrapper == null)
      {
        return this.CreateResponse(HttpStatusCode.BadRequest, "");
      }

      // Config itself is never checked, so an absent or empty list is still passed to the plugin
      // and still answered with 200.
      System.Threading.Tasks.TaskEx.Run(() => this.Plugin.SaveProteinConfig(requestPostWrapper.Config));
      return this.CreateResponse(HttpStatusCode.OK, "");
    }
  }

  public class SaveProteinConfigWrapper
  {
    public IEnumerable<FoodSafetyConfig> Config { get; set; }
  }
}
