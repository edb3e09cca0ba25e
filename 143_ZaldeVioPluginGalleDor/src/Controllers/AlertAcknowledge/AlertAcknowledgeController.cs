/*
 * Takes a batch of alert acknowledgements and passes the whole array to the plugin's
 * AlertAcknowledge on a background task. It replies 200 before that task runs. AlertAck is one
 * entry of the batch, and AlertAcknowledgeWrapper is the body that carries them.
 */
namespace ZaldeVio.Plugin.GalleDor.Controllers.AlertAcknowledge
{
  using System;
  using System.ComponentModel.Composition;
  using System.Diagnostics.CodeAnalysis;
  using System.Net;
  using System.Net.Http;
  using System.Web.Http;

  using ZaldeVio.Framework.WebHost;

  public class AlertAck
  {
    public string OrderKey { get; set; }
    public string ProteinKey { get; set; }
    public Guid AlertId { get; set; }
    public string PlatenKey { get; set; }
    public bool Acked { get; set; }
  }

  public class AlertAcknowledgeController : WebHostController
  {
    [Import]
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    public IGalleDorPlugin Plugin;

    [HttpPost]
    public HttpResponseMessage Post(AlertAcknowledgeWrapper requestPostWrapper)
    {
      if (requestPostWrapper == null)
      {
        return this.CreateResponse(HttpStatusCode.BadRequest, "");
      }

      // Only the wrapper itself is null-checked, so a body without alertAcks is forwarded as a
      // null array and still gets 200.
      System.Threading.Tasks.TaskEx.Run(() => this.Plugin.AlertAcknowledge(requestPostWrapper.alertAcks));
      return this.CreateResponse(HttpStatusCode.OK, "");
    }
  }

  public class AlertAcknowledgeWrapper
  {
    public AlertAck[] alertAcks { get; set; }
  }
}
