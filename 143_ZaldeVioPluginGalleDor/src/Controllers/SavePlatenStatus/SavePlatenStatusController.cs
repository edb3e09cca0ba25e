/*
 * Saves the enabled flag for each platen listed in the posted message. Unlike most controllers
 * here, it calls the plugin's SavePlatenStatus synchronously, so the 200 is sent only after that
 * call returns.
 */
namespace ZaldeVio.Plugin.GalleDor.Controllers.SavePlatenStatus
{
  using System.Collections.Generic;
  using System.ComponentModel.Composition;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using System.Net;
  using System.Net.Http;
  using System.Web.Http;

  using ZaldeVio.Framework.WebHost;

  public class PlatenStatusConfig
  {
    public int PlatenKey { get; set; }
    public bool Enabled { get; set; }
  }

  public class SavePlatenStatusController : WebHostController
  {
    [Import]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    public IGalleDorPlugin Plugin;

    [HttpPost]
    public HttpResponseMessage Post(PlatenStatusMessage requestMessage)
    {
      // A null message, null Configurations or an empty sequence all give 400. For example,
      // {"Configurations":[]} is rejected. Any() reads the sequence before it is handed on.
      if (requestMessage?.Configurations == null || !requestMessage.Configurations.Any())
      {
        return this.CreateResponse(HttpStatusCode.BadRequest, "");
      }

      this.Plugin.SavePlatenStatus(requestMessage.Configurations);
      return this.CreateResponse(HttpStatusCode.OK, "");
    }
  }

  public class PlatenStatusMessage
  {
    public IEnumerable<PlatenStatusConfig> Configurations { get; set; }
  }
}
