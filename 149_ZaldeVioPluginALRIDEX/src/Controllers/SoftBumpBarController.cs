/*
 * Takes a posted soft bump bar command with its order key and forwards both to the plugin,
 * answering 200 on success.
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
    public class SoftBumpBarController : WebHostController
    {
        [Import]
        internal IAlridexPlugin AlridexPlugin;

        [HttpPost]
        public Task<HttpResponseMessage> Post(SoftBumpBarPostWrapper requestWrapper)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // A missing body, or any ArgumentNullException thrown by
                    // SendSoftBumpBarCommand, becomes 400 Bad Request; other exceptions escape the
                    // task.
                    if (requestWrapper == null)
                    {
                        throw new ArgumentNullException("requestWrapper");
                    }

                    AlridexPlugin.SendSoftBumpBarCommand(requestWrapper.Command, requestWrapper.OrderKey);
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
    /// Both fields go to SendSoftBumpBarCommand unchanged, with OrderKey as the second argument.
    /// </summary>
    public class SoftBumpBarPostWrapper
    {
        public string Command { get; set; }
        public string OrderKey { get; set; }
    }
}
