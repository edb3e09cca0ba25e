using System;
using Xunit;
using ZaldeVio.Contracts.BusinessComponents;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugins.Tests
{
    // 139 BusinessComponents beside 174 Workflows (whose Workflows section names the NP6 queue's port and prefix);
    // the NP6 POS engine's HTTP queue is the stand-in stubs/NP6Queue.
    public class BusinessComponentsTests
    {
        private static void PointAt(PluginKernel kernel, string port)
        {
            var configuration = kernel.Microkernel.CompositionContainer.GetExportedValue<IConfigurationManager>();
            Section section = null;
            for (var i = 0; i < 100 && (section = configuration.ReadNodeSection("Workflows", "Node1")) == null; i++) System.Threading.Thread.Sleep(100);
            Assert.True(section != null, kernel.Log);
            section = section.Clone();
            section.Get("WorkflowHttpPort").ValueString = port;
            section.Get("WorkflowHttpPrefix").ValueString = "NP61Workflow";
            configuration.UpdateNodeSection(section, "Node1");
        }

        [Fact]
        public void Operations_are_forwarded_to_the_NP6_queue_and_its_replies_returned()
        {
            using (var np6 = new NP6Queue.Queue("NP61Workflow"))
            using (var kernel = PluginKernel.Start("Workflows", "BusinessComponents"))
            {
                PointAt(kernel, np6.Port.ToString());
                var bc = kernel.Channel<IBusinessComponents>();

                Assert.True(bc.SetSessionContext("Operator", "Ana", false));
                Assert.Equal("Ana", bc.GetSessionContext("Operator"));
                Assert.Equal(3, bc.SetQuantity(3));
                Assert.Equal(3, bc.GetQuantity());
                Assert.Equal("{\"Method\":\"set\",\"Parameters\":[\"Operator\",\"Ana\",false],\"ContextIndex\":0,\"QueueType\":\"sessioncontext\"}", np6.Received[0]);
            }
        }

        [Fact]
        public void The_manager_id_saved_on_the_POS_is_returned_to_the_caller()
        {
            using (var np6 = new NP6Queue.Queue("NP61Workflow") { LastAuthManagerId = "42" })
            using (var kernel = PluginKernel.Start("Workflows", "BusinessComponents"))
            {
                PointAt(kernel, np6.Port.ToString());
                var bc = kernel.Channel<IBusinessComponents>();

                Assert.True(bc.SetSavedManagerId());
                np6.LastAuthManagerId = "7";
                Assert.Equal("42", bc.GetSavedManagerId());
            }
        }

        [Fact]
        public void A_refused_element_and_a_queue_not_answering_fail_the_operation()
        {
            using (var kernel = PluginKernel.Start("Workflows", "BusinessComponents"))
            {
                using (var np6 = new NP6Queue.Queue("NP61Workflow"))
                {
                    PointAt(kernel, np6.Port.ToString());
                    Assert.ThrowsAny<Exception>(() => kernel.Channel<IBusinessComponents>().GetCurrentView());
                    kernel.AssertLogged("Error processing request for Queue Element 'helper'. Name: [getCurrentView].");
                }
                PointAt(kernel, PluginKernel.FreePort().ToString());
                Assert.ThrowsAny<Exception>(() => kernel.Channel<IBusinessComponents>().GetQuantity());
                kernel.AssertLogged("Error processing request for Queue Element 'helper'. Name: [getQuantity].");
            }
        }
    }
}
