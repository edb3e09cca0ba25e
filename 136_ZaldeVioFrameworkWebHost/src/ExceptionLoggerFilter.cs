/*
 * Web API exception filter that writes the failing action and controller names, with the
 * exception, to the debug log, then lets normal error handling continue.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Utility;

namespace ZaldeVio.Framework.WebHost
{
    internal class ExceptionLoggerFilter : IExceptionFilter
    {
        public ExceptionLoggerFilter(ILogger logger)
        {
            Logger = logger;
        }

        private ILogger Logger { get; set; }

        /// <summary>
        /// This property has no setter and is never assigned, so it reports false.
        /// </summary>
        public bool AllowMultiple { get; }
        public Task ExecuteExceptionFilterAsync(HttpActionExecutedContext actionExecutedContext, CancellationToken cancellationToken)
        {
            // A cancelled request skips logging but still gets a completed task.
            if (cancellationToken.IsCancellationRequested)
            {
                return Tasks.CompletedTask;
            }

            var descriptor = actionExecutedContext.ActionContext.ActionDescriptor;

            var actionName = descriptor.ActionName;
            var controllerName = descriptor.ControllerDescriptor.ControllerName;

            Logger.WriteDebug("Error executing action '{0}' in controller '{1}'.".Fmt(actionName, controllerName), actionExecutedContext.Exception);

            // No response is set here, so the exception still reaches the rest of the pipeline.
            return Tasks.CompletedTask;
        }
    }
}
