using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using ZaldeVio.Contracts.Workflows;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugins.Tests
{
    // 174 Workflows with its extension 024 (ZaldeVio.Extension.Workflows.Global: WF_DoNothing, WF_ShowPOSVersion) beside it.
    public class WorkflowsTests
    {
        private static Dictionary<string, string> Context() => new Dictionary<string, string> { ["@JsContextIndex"] = "2" };

        [Fact]
        public void A_workflow_runs_by_name_names_are_listed_and_an_unknown_name_is_not_found()
        {
            using (var kernel = PluginKernel.Start("Workflows"))
            {
                var workflows = kernel.Channel<IWorkflows>();
                Assert.Equal(new[] { "WF_DoNothing", "WF_ShowPOSVersion" }, workflows.GetWorkflowNames());

                var done = workflows.ProcessWorkflow("WF_DoNothing", "POS0001", Context());
                Assert.True(done.IsFound && done.Result && !done.IsFaulted);

                var unknown = workflows.ProcessWorkflow("WF_Unknown", "POS0001", new Dictionary<string, string>());
                Assert.False(unknown.IsFound || unknown.Result);
            }
        }

        // The NP6 till (its workflow HTTP server, on the port of the node's Workflows section) is played by a listener here.
        [Fact]
        public void WF_ShowPOSVersion_calls_the_till_BC_and_a_failed_BC_faults_the_workflow()
        {
            var port = PluginKernel.FreePort();
            using (var np6 = new HttpListener())
            using (var kernel = PluginKernel.Start("Workflows"))
            {
                np6.Prefixes.Add("http://127.0.0.1:" + port + "/NP61Workflow/");
                np6.Start();
                var configuration = kernel.Microkernel.CompositionContainer.GetExportedValue<IConfigurationManager>();
                var section = configuration.ReadNodeSection("Workflows", "Node1").Clone();
                section.Get("WorkflowHttpPort").ValueString = port.ToString();
                section.Get("WorkflowHttpPrefix").ValueString = "NP61Workflow";
                // The extension reads the section under the node name in lower case: not the kernel's cached one for Node1,
                // but the one that the RavenDB stand-in gives back (its parameters' types rebuilt, 132's StringParameter too).
                configuration.UpdateNodeSection(section, "Node1");
                var workflows = kernel.Channel<IWorkflows>();

                WorkflowResponse Run(string reply, out string request)
                {
                    var answered = Task.Run(() =>
                    {
                        var call = np6.GetContext();
                        var body = new StreamReader(call.Request.InputStream).ReadToEnd();
                        var bytes = Encoding.UTF8.GetBytes(reply);
                        call.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        call.Response.Close();
                        return body;
                    });
                    var response = workflows.ProcessWorkflow("WF_ShowPOSVersion", "POS0001", Context());
                    request = answered.Wait(5000) ? answered.Result : null;
                    return response;
                }

                var shown = Run("{\"SuccessfulExecution\":true,\"Result\":\"true\"}", out var bc);
                Assert.True(shown.Result && !shown.IsFaulted, shown.ErrorMessage);
                Assert.Equal("{\"Method\":\"PosShowVersion\",\"Parameters\":[],\"ContextIndex\":2,\"QueueType\":\"bc\"}", bc);

                var failed = Run("{\"SuccessfulExecution\":false,\"Result\":\"false\"}", out bc);
                Assert.True(failed.IsFaulted);
                Assert.Contains("There was an error executing the BC 'PosShowVersion' in NP6.", failed.ErrorMessage);
            }
        }
    }
}
