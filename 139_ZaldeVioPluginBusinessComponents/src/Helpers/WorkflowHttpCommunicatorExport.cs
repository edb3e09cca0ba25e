using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.Workflows;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Lib.NP6HttpBridge;

namespace ZaldeVio.Plugin.BusinessComponents.Helpers
{
    /// <summary>
    /// The IWorkflowHttpCommunicator that HttpCommunicatorHelper imports: each request goes through a communicator made
    /// by 093's exported factory for the NP6 workflow HTTP server named by the node's Workflows section
    /// (WorkflowHttpPort, WorkflowHttpPrefix; the section as the kernel names it for the node), read when a request is sent.
    /// </summary>
    [Export(typeof(IWorkflowHttpCommunicator))]
    public class WorkflowHttpCommunicatorExport : IWorkflowHttpCommunicator
    {
        [Import]
        public IWorkflowHttpCommunicatorFactory WorkflowHttpCommunicatorFactory { get; set; }

        [Import]
        public IConfigurationManager ConfigurationManager { get; set; }

        [Import]
        public IPluginContext PluginContext { get; set; }

        public string ServerPort => Read("WorkflowHttpPort");

        public string HttpPrefix => Read("WorkflowHttpPrefix");

        public string SendRequest(string payload)
        {
            return WorkflowHttpCommunicatorFactory.CreateNew(ServerPort, HttpPrefix).SendRequest(payload);
        }

        private string Read(string parameter)
        {
            var nodeSection = ConfigurationManager.ReadNodeSection("Workflows", PluginContext.NodeName);
            return nodeSection.Parameters.First(i => i.Name == parameter).ValueString;
        }
    }
}
