/*
 * Handles a POST that defragments a named database after checking the supplied password. The body
 * binds to DatabaseOperationWrapper, the work runs synchronously, and the finished response is
 * wrapped in a completed task.
 */
using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;
using ZaldeVio.Framework;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.SystemMonitor.Controllers
{
    public class DefragmentDbController : WebHostController
    {
        [Import]
        internal Contracts.SystemMonitor.Model.Services.IDatabase Database;
        [Import]
        internal IAuthentication Authentication { private get; set; }
        
        [HttpPost]
        public Task<HttpResponseMessage> Post(DatabaseOperationWrapper wrapper)
        {
            return TaskEx.FromResult(ExecuteDefragment(wrapper));
        }

        private HttpResponseMessage ExecuteDefragment(DatabaseOperationWrapper wrapper)
        {
            // Any ArgumentException in this block is answered with 401 "Invalid Password", whether
            // ValidatePassword or Defragment threw it; other exceptions are not caught.
            try
            {
                Authentication.ValidatePassword(wrapper.Password);

                Database.Defragment(wrapper.Name);

                return CreateResponse(HttpStatusCode.OK, "");
            }
            catch (ArgumentException)
            {
                return CreateResponse(HttpStatusCode.Unauthorized, "Invalid Password");
            }
        }
    }
}
