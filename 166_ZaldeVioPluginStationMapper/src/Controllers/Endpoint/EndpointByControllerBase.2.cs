/*
 * Web API controllers that answer a GET with the endpoint matched to a caller's key, which is an
 * IP address or a MAC address in the two concrete classes. Both actions first get a key from the
 * imported discoverer, then ResolveEndpointAsync reads the stored mapping and asks the endpoint
 * finder for a match. The reply is 200 with the endpoint, 400 with a message when no key is found,
 * or 404 with a wizard link when no endpoint matches. MEF fills the three imported services, and
 * they must be set before any action runs.
 */
using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using ZaldeVio.Framework;
using ZaldeVio.Plugin.StationMapper.Discoverers;
using ZaldeVio.Plugin.StationMapper.Extensions;
using ZaldeVio.Plugin.StationMapper.Mappings;
using ZaldeVio.Plugin.StationMapper.Model;
using ZaldeVio.Plugin.StationMapper.Services;
using StringExtensions = ZaldeVio.Plugin.StationMapper.Extensions.StringExtensions;

namespace ZaldeVio.Plugin.StationMapper.Controllers.Endpoint
{
    public abstract class EndpointByControllerBase<T> : EndpointByControllerBase
    {
        /// <summary>
        /// Keyed store of endpoint mappings; it also turns a key into the string id used for
        /// fallback lookups and in messages.
        /// </summary>
        [Import]
        public IMappings<T, EndpointMapping> Mappings { get; set; }

        [Import]
        public IDiscoverer<T> Discoverer { get; set; }

        [Import]
        public IEndpointFinder EndpointFinder { get; set; }

        [HttpGet]
        public async Task<HttpResponseMessage> GetAsync()
        {
            T key;
            // With no id in the route, the key is derived from the request itself, with a null
            // mapping passed.
            if (!Discoverer.TryDiscoverMappingKey(Request, mapping: null, key: out key))
                return BadRequest("It was impossible to discover the mapping key.");

            var hardwaretype = Request.GetQueryStringValue("hardwaretype");
            return await ResolveEndpointAsync(key, hardwaretype);
        }

        [HttpGet]
        public async Task<HttpResponseMessage> GetAsync(string id)
        {
            var key = Discoverer.GetKey(id);
            // A null key means the id could not be turned into a key, so the reply is 400 and no
            // lookup runs.
            if (key == null)
                return BadRequest("It was impossible to get the key for the id: {0}".Fmt(id));

            var hardwareType = Request.GetQueryStringValue("hardwaretype");
            return await ResolveEndpointAsync(key, hardwareType);
        }

        private HttpResponseMessage BadRequest(string message)
        {
            var content = new {
                                  Msg = message
                              };
            return CreateResponse(HttpStatusCode.BadRequest, content);
        }

        private HttpResponseMessage EndpointNotFound(T key)
        {
            var endpointWizardUriBuilder = new UriBuilder(Request.RequestUri);
            endpointWizardUriBuilder.Path = endpointWizardUriBuilder.Path.Substring("api", StringComparison.InvariantCultureIgnoreCase);

            var id = Mappings.ToId(key);
            // ToString("G") gives the enum name, so a MAC discoverer yields "mapping=Mac", while
            // Alias yields "mapping=Alias&id=<id>".
            var parameters = "mapping=" + Discoverer.DiscovererType.ToString("G");
            if (Discoverer.DiscovererType == DiscovererType.Alias)
                parameters += "&id=" + id;

            endpointWizardUriBuilder.Fragment = EndpointWizardRoute;
            endpointWizardUriBuilder.Query = parameters;

            var endpointWizardUri = endpointWizardUriBuilder.Uri.ReplaceHostIfLoopback(Request.RequestUri).ToString();
            var content = new {
                                  MSG = "It was unable to find an endpoint for the id \"{0}\", accessing the url provided by the property EndpointWizardUrl you will be able to create one that correspond this request.".Fmt(id),
                                  EndpointWizardUrl = endpointWizardUri
                              };
            return CreateResponse(HttpStatusCode.NotFound, content);
        }

        private async Task<HttpResponseMessage> ResolveEndpointAsync(T key, string hardwareType = null)
        {
            Model.Endpoint endpoint = null;
            // The stored mapping's EndpointId is tried first; if there is no mapping or it finds
            // nothing, the key's own id string is tried with the same hardware type.
            var mapping = await Mappings.ReadAsync(key);
            if (mapping != null)
                endpoint = EndpointFinder.GetEndpoint(mapping.EndpointId, hardwareType);

            if (endpoint == null)
            {
                string id = Mappings.ToId(key);
                endpoint = EndpointFinder.GetEndpoint(id, hardwareType);
            }

            return endpoint != null ? Request.CreateResponse(HttpStatusCode.OK, endpoint) : EndpointNotFound(key);
        }
    }

    /// <summary>
    /// Closed generic types whose bodies are empty, so all behaviour comes from the base with
    /// IPAddress or PhysicalAddress keys.
    /// </summary>
    public class EndpointByIpController : EndpointByControllerBase<IPAddress>
    {
    }

    public class EndpointByMacController : EndpointByControllerBase<PhysicalAddress>
    {
    }
}
