/*
 * Web API POST endpoint that pushes side-list updates for a monitor to the plugin. Unlike the
 * other endpoints it runs synchronously and maps the plugin's boolean result to a status code.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.GalleDor.Controllers.UpdateMonitorSideList
{
    public class UpdateMonitorSideListController : WebHostController
    {
        [Import] public IGalleDorPlugin Plugin;

        [HttpPost]
        public HttpResponseMessage Post(UpdateMonitorSideListWrapper requestPostWrapper)
        {
            // A bound wrapper must also carry a non-null DraviDexSideUpdates array, because ToList
            // throws on null.
            if (requestPostWrapper == null)
                return CreateResponse(HttpStatusCode.BadRequest, "");
            var updated = Plugin.SendUpdateMonitorSideList(requestPostWrapper.DraviDexSideUpdates.ToList());
            // A false result from the plugin becomes 304 Not Modified; true becomes 200.
            if (!updated) return CreateResponse(HttpStatusCode.NotModified, "");
            return CreateResponse(HttpStatusCode.OK, "");
        }
    }

    public class UpdateMonitorSideListWrapper
    {
        public DraviDexSideUpdate[] DraviDexSideUpdates { get; set; }
    }
}
