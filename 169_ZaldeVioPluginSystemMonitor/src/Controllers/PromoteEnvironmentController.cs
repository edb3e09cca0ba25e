/*
 * Promotes this instance through the failover service on a password-checked POST, replying with a
 * message when it was already promoted.
 */
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.Failover;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.SystemMonitor.Controllers
{
	public class PromoteEnvironmentController : WebHostController
	{
		[Import]
		internal IFailoverService FailoverService { private get; set; }
		[Import]
		internal IAuthentication Authentication { private get; set; }

		[HttpPost]
		public Task<HttpResponseMessage> Post(EnvironmentOperationWrapper wrapper)
		{
			return TaskEx.FromResult(GetResponse(wrapper));
		}

		private HttpResponseMessage GetResponse(EnvironmentOperationWrapper wrapper)
		{
			// There is no catch here, so an exception from ValidatePassword leaves the method
			// before IsPromoted or Promote is reached.
			Authentication.ValidatePassword(wrapper.Password);
			
			var message = "Instance is already promoted.";

			// When already promoted the reply is 200 with a message; otherwise Promote runs and
			// the 200 body is empty.
			if (FailoverService.IsPromoted)
				return CreateResponse(HttpStatusCode.OK, message);

			message = string.Empty;

			FailoverService.Promote();

			return CreateResponse(HttpStatusCode.OK, message);
		}
	}
}
