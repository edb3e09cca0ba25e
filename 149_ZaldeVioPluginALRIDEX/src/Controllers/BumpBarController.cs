/*
 * Takes a posted bump bar command and passes it to the plugin to send, answering 200 on success.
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
    public class BumpBarController : WebHostController
    {
        [Import]
        internal IAlridexPlugin AlridexPlugin;

        [HttpPost]
        public Task<HttpResponseMessage> Post(BumpBarPostWrapper requestPostWrapper)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // A missing body, or any ArgumentNullException thrown by SendBumpBarCommand,
                    // becomes 400 Bad Request; other exceptions escape the task.
                    if (requestPostWrapper == null)
                    {
                        throw new ArgumentNullException("requestPostWrapper");
                    }

                    AlridexPlugin.SendBumpBarCommand(requestPostWrapper.Command);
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
    /// Command is passed to the plugin without checks.
    /// </summary>
    public class BumpBarPostWrapper
    {
        public string Command { get; set; }
    }
}
