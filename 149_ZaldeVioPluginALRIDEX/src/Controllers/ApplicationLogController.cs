/*
 * Receives log entries posted by a client and writes them to the host logger, each prefixed with
 * the node name.
 */
using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.ALRIDEX.Controllers
{
    public class LogController : WebHostController
    {
        [Import]
        internal ILogger Logger;

        [Import]
        internal IPluginContext PluginContext;

        [HttpPost]
        public Task<HttpResponseMessage> Post(LogPostWrapper requestPostWrapper)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // A missing body becomes 400 Bad Request through the catch below.
                    if (requestPostWrapper == null)
                        throw new ArgumentNullException("requestPostWrapper");

                    var nodeName = string.IsNullOrWhiteSpace(PluginContext.NodeName) ? "ALRIDEX" : PluginContext.NodeName;
                    // Every entry is written at debug level, and ErrorLevel appears only as text
                    // in the line. Example: level "Error" and message "timeout" with no node name
                    // give "[ALRIDEX] - Error timeout".
                    Logger.WriteDebug($"[{nodeName}] - {requestPostWrapper.ErrorLevel} {requestPostWrapper.ErrorMessage}");

                    return CreateResponse(HttpStatusCode.OK, string.Empty);
                }
                catch (ArgumentNullException)
                {
                    return CreateResponse(HttpStatusCode.BadRequest, string.Empty);
                }
            });
        }
    }

    /// <summary>
    /// Posted body; neither field is checked, and null values appear as empty text in the logged
    /// line.
    /// </summary>
    public class LogPostWrapper
    {
        public string ErrorLevel { get; set; }
        public string ErrorMessage { get; set; }
    }
}
