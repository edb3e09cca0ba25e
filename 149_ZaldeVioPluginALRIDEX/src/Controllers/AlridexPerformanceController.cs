/*
 * Accepts a POST of processed commands, their ids and a time, and hands them to the plugin's
 * SendPerformanceCommand, answering 200 on success.
 */
using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Contracts.ALRIDEX;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.ALRIDEX.Controllers
{
    public class AlridexPerformanceController : WebHostController
    {
        [Import]
        internal IAlridexPlugin AlridexPlugin;

        [HttpPost]
        public Task<HttpResponseMessage> Post(AlridexPerformancePostWrapper requestPostWrapper)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // A missing body, and any ArgumentNullException thrown inside
                    // SendPerformanceCommand, both become 400 Bad Request; other exceptions escape
                    // the task.
                    if (requestPostWrapper == null)
                    {
                        throw new ArgumentNullException("requestPostWrapper");
                    }

                    AlridexPlugin.SendPerformanceCommand(requestPostWrapper.ProcessedCommands, requestPostWrapper.ProcessedIds,
                        requestPostWrapper.Time);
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
    /// Request body; the arrays are passed on as received, so null arrays reach the plugin
    /// unchanged.
    /// </summary>
    public class AlridexPerformancePostWrapper
    {
        public string[] ProcessedCommands { get; set; }
        public long[] ProcessedIds { get; set; }
        public long Time { get; set; }
    }
}
