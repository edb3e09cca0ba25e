/*
 * Accepts log entries posted to log/write, each identified by a numeric id with arguments, and
 * forwards them to the logger.
 */
extern alias webapiformatting;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using webapiformatting::System.Net.Http;
using System.Web.Http;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Framework.WebHost
{
    public sealed class WriteLogController : WebHostController
    {
        [Import]
        internal ILogger Logger { get; set; }

        [HttpPost]
        public HttpResponseMessage Post(LogRequest logRequest)
        {
            if (logRequest != null)
            {
                // Entries without a body or an Id are ignored, but still get 200 with caching
                // disabled.
                if (logRequest.Id != null)
                {
                    Logger.Write(logRequest.Id.Value, logRequest.Arguments, logRequest.FileName, logRequest.LineNumber);
                }
            }

            return Request.CreateResponse(HttpStatusCode.OK).WithCacheDisabled();
        }
    }

    public class LogRequest
    {
        /// <summary>
        /// Nullable so a missing id can be told apart from 0; LineNumber has no such check and
        /// defaults to 0.
        /// </summary>
        public int? Id { get; set; }
        public object[] Arguments { get; set; }
        public string FileName { get; set; }
        public int LineNumber { get; set; }
    }
}
