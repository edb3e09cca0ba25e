/*
 * Declares the "Workflows" configuration section with two string parameters for the workflow HTTP
 * server, a prefix defaulting to "NP61Workflow" and a port defaulting to "8123".
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.Workflows.Configuration
{
    public class Config : ConfigurationSectionHolder
    {
        public readonly StringParameter WorkflowHttpPrefix = new StringParameter(
                name: "WorkflowHttpPrefix",
                description: "Http prefix of NP61 workflow http server"
            ) { DefaultValue = "NP61Workflow" };

        /// <summary>
        /// The port is held as text, so nothing here checks that it is a number.
        /// </summary>
        public readonly StringParameter WorkflowHttpPort = new StringParameter(
                name: "WorkflowHttpPort",
                description: "Http port of NP61 workflow http server"
            ) { DefaultValue = "8123" };

        public Config() : base("Workflows", "Workflows Configuration Section")
        {

        }

    }
}
