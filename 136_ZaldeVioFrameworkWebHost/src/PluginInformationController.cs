/*
 * Answers GET api/PluginInformation with a JSON object describing the running plugin: instance,
 * node and service names from the plugin context, plus the short name and version from its
 * descriptor.
 */
using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.WebHost
{
    public class PluginInformationController : WebHostController
    {
        /// <summary>
        /// Both imports are filled by the controller activator before the action runs.
        /// </summary>
        [Import]
        internal IPluginContext PluginContext { get; set; }

        [Import]
        internal PluginDescriptor PluginDescriptor { get; set; }

        [HttpGet]
        public HttpResponseMessage Get()
        {
            // The version is turned into a string, so the JSON holds it as plain text, for example
            // 1.2.0.0.
            var properties = new
                             {
                                 InstanceName = PluginContext.InstanceName,
                                 NodeName = PluginContext.NodeName,
                                 Service = PluginContext.ServiceLogicalName,
                                 PluginShortName = PluginDescriptor.ShortName,
                                 PluginVersion = PluginDescriptor.Version.ToString()
                             };
            return CreateResponse(HttpStatusCode.OK, JObject.FromObject(properties));
        }
    }
}
