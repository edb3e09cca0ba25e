/*
 * Specialises the mappings controller for redirect Mapping records and enriches the listing with
 * service aliases. GetAsync pairs each stored mapping with the first discovered service whose
 * machine, node and name equal the mapping's machine, node and service, then returns id, machine,
 * node, service and that service's alias as camel-case JSON. All other actions are inherited
 * unchanged.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ZaldeVio.Plugin.StationMapper.Model;
using ZaldeVio.Plugin.StationMapper.Services;
using ZaldeVio.Plugin.StationMapper.Extensions;

namespace ZaldeVio.Plugin.StationMapper.Controllers.Mappings.Redirect
{
    public abstract class RedirectMappingsControllerBase<T> : MappingsControllerBase<T, Mapping>
    {
        [Import]
        public IServiceFinder ServiceFinder { get; set; }

        public override async Task<HttpResponseMessage> GetAsync()
        {
            // Takes the services once, so every mapping is matched against the same list.
            var services = ServiceFinder.Services.ToList();
            // A mapping with no matching service still appears, with an empty ServiceAlias.
            var redirectMappings = from mapping in await Mappings.ReadAllAsync()
                                   let service = services.FirstOrDefault(s => 
                                       s.Machine == mapping.Machine && 
                                       s.Node == mapping.Node && 
                                       s.Name == mapping.Service)
                                   let alises = service == null ? string.Empty : service.Alias
                                   select new
                                   {
                                       Id = mapping.Id,
                                       Machine = mapping.Machine,
                                       Node = mapping.Node,
                                       Service = mapping.Service,
                                       ServiceAlias = alises
                                   };

            var redirectMappingDefinition = redirectMappings.ToList();
            return CreateResponse(HttpStatusCode.OK, redirectMappingDefinition.ToCamelCaseJson());
        }
    }
}
