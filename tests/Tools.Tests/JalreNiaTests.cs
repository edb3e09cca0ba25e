using System.IO;
using System.Text;
using System.Threading.Tasks;
using JalreNia;
using WinEptsAgent;
using Xunit;

namespace Tools.Tests
{
    public class JalreNiaTests
    {
        [Fact]
        public void Payment_pings_the_agent_sends_the_authorization_and_parses_the_receipt()
        {
            using (var agent = new Agent(0))
            {
                File.WriteAllText("SYLEDOR_API_Config.xml", "<WE_Client_Config><WE_Client_IPAddress>127.0.0.1</WE_Client_IPAddress><WE_Client_Port>" + agent.Port +
                                                            "</WE_Client_Port><NodeID>1234</NodeID><DebugMode>false</DebugMode></WE_Client_Config>");
                var wrapper = new WinEPTS_Wrapper();
                File.Delete("SYLEDOR_API_Config.xml");
                Assert.True(Task.Run(() => wrapper.Payment(1250, "7", "42")).Wait(10000));

                var receipt = wrapper.getReceipt();
                Assert.Equal(0xB0, receipt.msgCode);
                Assert.Equal("000001250", receipt.amount);
                Assert.Equal("STORE0000001234", receipt.storeCode);
                Assert.Equal("1234", receipt.pan);
                Assert.Equal("SALE 000001250 CASHIER 00000007 RECEIPT 00000042 APPROVED", receipt.receiptData);

                // With the agent gone, the next payment leaves no receipt, not the approved one before it.
                agent.Dispose();
                Assert.True(Task.Run(() => wrapper.Payment(990, "7", "43")).Wait(10000));
                Assert.Null(wrapper.getReceipt());
            }
        }
    }
}
