/*
 * Gives the plugin's web controllers one way to run a request body on a background task, with
 * tracing and error handling.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Tracing;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.ORB.Controllers
{
    public abstract class ControllerBase : WebHostController
    {
        [Import]
        internal ITrace Trace;

        [Import]
        internal ILogger Logger;

        protected Task<HttpResponseMessage> RunAndResponseAsync(Func<HttpResponseMessage> func)
        {
            // The caller's name is read here, on the calling thread, because inside the task frame
            // 1 would no longer be the controller action.
            StackFrame frame = new StackTrace().GetFrame(1);
            string currentMethodName = frame.GetMethod().Name;
            return Task.Factory.StartNew(() =>
            {
                // An exception from the trace write or the body is logged and becomes a 400
                // response with its message, so the task completes with a response instead of
                // faulting.
                try
                {
                    Trace.Write($"Controller: {GetType().Name} - Method: {currentMethodName}");
                    return func();
                }
                catch (Exception exception)
                {
                    Logger.WriteDebug($"Controller: {GetType().Name} - Method: {currentMethodName} - {exception.Message}", exception);

                    return CreateResponse(HttpStatusCode.BadRequest, exception.Message);
                }
            });
        }
    }
}
