using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Sdk.Communicator
{
    public class ServiceCommunicatorOptions
    {
        // ReSharper disable once UnusedAutoPropertyAccessor.Global

        public string HttpScheme { get; set; }

        public int HttpPortNumber { get; set; }

        public string HostAddress { get; set; }

        public string HttpPrefix { get; set; }

        public string NodeName { get; set; }

        public string LogicalName { get; set; }

        public ServiceCommunicatorOptions(
            string scheme = "http",
            string hostAddress = "127.0.0.1",
            int portNumber = 8123,
            string httpPrefix = "zaldevio",
            string nodeName = null,
            string logicalName = null)
        {
            HttpScheme = scheme;
            HostAddress = hostAddress;
            HttpPortNumber = portNumber;
            HttpPrefix = httpPrefix;
            NodeName = nodeName;
            LogicalName = logicalName;
        }

        /**
         *  base NP# service:
         *
         *    {scheme}://{serviceHost}:{portNumber}/{prefix}/services/{serviceName}(NODE:{nodeName},LOGICALNAME:{logicalName})/
         *    options:
         *      - serviceHost: host name or IP address
         *      - portNumber:  HTTP Port number to communicate with
         *      - prefix:      AppModule's prefix to use as URL prefix in HTTP communication
         *      - serviceName: your service name
         *      - nodeName:    optional target node name
         *      - logicalName: optional logical name
         */
        public Uri BuildServiceUriBase(string serviceName)
        {
            var uriBuilder = new UriBuilder(HttpScheme, HostAddress, HttpPortNumber);
            var tokens = new List<string>(2);
            // Blank or whitespace node and logical names are dropped, so no empty token reaches
            // the path.
            if (!string.IsNullOrWhiteSpace(NodeName))
            {
                tokens.Add($"NODE:{NodeName}");
            }
            if (!string.IsNullOrWhiteSpace(LogicalName))
            {
                tokens.Add($"LOGICALNAME:{LogicalName}");
            }
            // With node "n1" and logical name "a" this yields "(NODE:n1,LOGICALNAME:a)"; with
            // neither, the service name stands alone.
            var expandedName = tokens.Count > 0 ? $"({string.Join(",", tokens)})" : string.Empty;
            // The trailing slash matters: relative operation paths resolve under the service
            // rather than replacing its last segment.
            uriBuilder.Path = $"{HttpPrefix}/services/{serviceName + expandedName}/";

            return uriBuilder.Uri;
        }
    }
}
