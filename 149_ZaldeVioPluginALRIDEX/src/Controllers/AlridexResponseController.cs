/*
 * Forwards a posted Response to the plugin for sending and answers 200, or 400 when the plugin
 * throws ArgumentNullException.
 */
using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Contracts.ALRIDEX;
using ZaldeVio.Contracts.ALRIDEX.Model;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.ALRIDEX.Controllers
{
    public class AlridexResponseController : WebHostController
    {
        [Import]
        internal IAlridexPlugin AlridexPlugin;

        [HttpPost]
        public Task<HttpResponseMessage> Post(Response response)
        {
            return Task.Factory.StartNew(() =>
            {
                // There is no null check here, so a missing body reaches SendResponse, and only an
                // ArgumentNullException from it is turned into 400.
                try
                {
                    AlridexPlugin.SendResponse(response);
                    return CreateResponse(HttpStatusCode.OK, string.Empty);
                }
                catch (ArgumentNullException)
                {
                    return CreateResponse(HttpStatusCode.BadRequest, string.Empty);
                }
            });
        }
    }
}
