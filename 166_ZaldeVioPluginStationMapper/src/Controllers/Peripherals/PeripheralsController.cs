/*
 * Serves endpoint peripherals from the topology over HTTP. GET reads the resolved topology, keeps
 * one endpoint per id and returns only those with peripherals, as wrappers. POST turns the posted
 * wrapper's peripherals back into topology objects and stores them under the wrapper's id. Both
 * actions use the imported Topology, which composition must set before a request arrives.
 */
extern alias webapiformatting;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using webapiformatting::System.Net.Http;
using ZaldeVio.Framework.InternalServices.Topology;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.WebHost;
using ZaldeVio.Plugin.StationMapper.Extensions;

namespace ZaldeVio.Plugin.StationMapper.Controllers.Peripherals
{
    public class PeripheralsController : WebHostController
    {
        /// <summary>
        /// Filled by MEF composition; both actions use it without a null check.
        /// </summary>
        [Import]
        public ITopology Topology { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [HttpGet]
        public HttpResponseMessage Get()
        {
            // Get the data.
            IEnumerable<EndpointWrapper> data = Topology.GetResolvedInstance().Endpoints
                .GroupBy(endpoint => endpoint.Endpoint.Id, StringComparer.InvariantCultureIgnoreCase)
                .Select(group => group.Last())
                .Where(endpoint => endpoint.Peripherals.Any())
                .Select(resolvedEndpoint => resolvedEndpoint.ToEndpointWrapper());
           
            return Request.CreateResponse(HttpStatusCode.OK, data);
        }

        [HttpPost]
        public HttpResponseMessage Post(EndpointWrapper endpointWrapper)
        {
            try
            {
                // A null body or null Peripherals throws here and ends up as a 500 response.
                List<EndpointPeripheral> endpointPeripherals = endpointWrapper.Peripherals.Select(peripheral => peripheral.ToEndpointPeripheral()).ToList();

                Topology.UpdateEndpointPeripherals(endpointWrapper.Id, endpointPeripherals);

                return Request.CreateResponse(HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                // The error is only logged at debug level, and the client gets no details.
                Logger.WriteDebug("Error when trying to edit peripherals from Station Mapper", ex);

                return Request.CreateResponse(HttpStatusCode.InternalServerError);
            }
        }
    }

    public class ResolvedEndpointPeripheralWrapper
    {
        public string Type { get; set; }
        public string NodeName { get; set; }
        public string LogicalName { get; set; }
        public string Driver { get; set; }
        public IEnumerable<ParameterWrapper> Parameters { get; set; }
        public string DefaultDriver { get; set; }
    }
}
