extern alias webapiformatting;
using System.Net;
using System.Net.Http;
using System.ServiceModel.Channels;
using System.Web.Http;
using webapiformatting::System.Net.Http;

namespace ZaldeVio.Plugin.StationMapper.Extensions
{
    public static class HttpRequestMessageExtensions
    {
        /// <summary>
        /// The query string value of that name (ignoring case), or null.
        /// </summary>
        public static string GetQueryStringValue(this HttpRequestMessage request, string name)
        {
            return request.RequestUri.ParseQueryString()[name];
        }

        /// <summary>
        /// The address of the station that sent the request, as the self-host records it (Mono's WCF
        /// HTTP channel records it only for requests with a body).
        /// </summary>
        public static IPAddress GetClientIpAddress(this HttpRequestMessage request)
        {
            var remoteEndpoint = (RemoteEndpointMessageProperty)request.Properties[RemoteEndpointMessageProperty.Name];
            return IPAddress.Parse(remoteEndpoint.Address);
        }
    }
}
