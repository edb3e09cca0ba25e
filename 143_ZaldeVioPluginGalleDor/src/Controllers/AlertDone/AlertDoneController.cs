/*
 * Marks one alert done by forwarding the order key, protein key, alert id and platen key to the
 * plugin's AlertDone on a background task. It returns 200 right away, or 400 when there is no
 * body.
 */
namespace ZaldeVio.Plugin.GalleDor.Controllers.AlertDone
{
  using System;
  using System.ComponentModel.Composition;
  using System.Diagnostics.CodeAnalysis;
  using System.Net;
  using System.Net.Http;
  using System.Web.Http;

  using ZaldeVio.Framework.WebHost;

  public class AlertDoneController : WebHostController
  {
    [Import]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    public IGalleDorPlugin Plugin;

    [HttpPost]
    public HttpResponseMessage Post(AlertDoneWrapper requestPostWrapper)
    {
      if (requestPostWrapper == null)
      {
        return this.CreateResponse(HttpStatusCode.BadRequest, "");
      }

      System.Threading.Tasks.TaskEx.Run(() => this.Plugin.AlertDone(requestPostWrapper.OrderKey, requestPostWrapper.ProteinKey, requestPostWrapper.AlertId, requestPostWrapper.PlatenKey));
      return this.CreateResponse(HttpStatusCode.OK, "");
    }
  }

  public class AlertDoneWrapper
  {
    public string OrderKey { get; set; }
    public string ProteinKey { get; set; }
    public Guid AlertId { get; set; }
    /// <summary>
    /// PlatenKey is an int here, unlike the string keys beside it, and a missing value arrives as
    /// 0.
    /// </summary>
    public int PlatenKey { get; set; }
  }
}
