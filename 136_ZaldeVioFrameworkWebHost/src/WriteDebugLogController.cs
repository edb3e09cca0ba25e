/*
 * Accepts debug log entries posted to log/writedebug and writes them to the server's debug log,
 * together with their source file and line.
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
    public sealed class WriteDebugLogController : WebHostController
    {
        [Import]
        internal ILogger Logger { get; set; }

        [HttpPost]
        public HttpResponseMessage Post(DebugLogRequest debugLogRequest)
        {
            // A missing body gives a null message, so nothing is logged; a missing file name
            // becomes empty, and the line number becomes 0.
            string message = debugLogRequest == null ? null : debugLogRequest.ToString();
            string fileName = debugLogRequest == null || debugLogRequest.FileName == null ? string.Empty : debugLogRequest.FileName;
            int lineNumber = debugLogRequest == null ? 0 : debugLogRequest.LineNumber;

            if (!string.IsNullOrWhiteSpace(message))
            {
                Logger.WriteDebug(message, null, fileName, lineNumber);
            }

            // Always answers 200 with caching disabled, whether or not anything was logged.
            return Request.CreateResponse(HttpStatusCode.OK).WithCacheDisabled();
        }
    }

    public class DebugLogRequest
    {
        public string Message { get; set; }
        public string FileName { get; set; }
        public int LineNumber { get; set; }
        public string CallStack { get; set; }

        /// <summary>
        /// Adds the call stack on a new line when present, so Message boom with CallStack at f
        /// gives boom\nat f; otherwise Message is returned unchanged, possibly null.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrWhiteSpace(CallStack))
            {
                return "{0}\n{1}".Fmt(Message, CallStack);
            }

            return Message;
        }
    }
}
