using ZaldeVio.Plugin.StationMapper.Discoverers;
using ZaldeVio.Plugin.StationMapper.Extensions;
using ZaldeVio.Plugin.StationMapper.Services;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.StationMapper.Controllers.Endpoint
{
    /// <summary>
    /// The base class for all services redirection endpoint controllers.
    /// </summary>
    public abstract class EndpointByControllerBase : WebHostController
    {
        /// <summary>
        /// The name of the endpoint wizard HTML page.
        /// </summary>
        public const string EndpointWizardRoute = "endpointWizard";

        /// <summary>
        /// The name of the 'hardwaretype' parameter.
        /// </summary>
        public const string HardwareTypeParameterName = "hardwaretype";
    }
}
