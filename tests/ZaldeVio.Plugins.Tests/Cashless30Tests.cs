using System.Xml.Linq;
using Newtonsoft.Json;
using Xunit;
using ZaldeVio.Contracts.Cashless30;

namespace ZaldeVio.Plugins.Tests
{
    // 171 US.Cashless30: PedMessenger takes the POS's command XML and answers with the PIN pad's reply (stand-in:
    // stubs/USCOE_Cashless3); messages from other POS come on the hub's POS data channel.
    public class Cashless30Tests
    {
        private static XElement Send(ICashless ped, string command, string parameters = "", string topic = null)
        {
            var reply = ped.PedMessenger(new CashlessData { Message = "<REQUEST><COMMAND>" + command + "</COMMAND><PARAMETERS>" + parameters + "</PARAMETERS></REQUEST>" });
            if (topic != null) Assert.Equal(topic, reply.Topic);
            return XElement.Parse(reply.Message);
        }

        [Fact]
        public void A_paired_pos_pays_in_a_session_and_gets_the_payment_back_as_last_transaction_and_last_response()
        {
            using (var kernel = PluginKernel.Start("Cashless30"))
            {
                var ped = kernel.Channel<ICashless>();
                Assert.Equal("SUCCESS", Send(ped, "PAIR", "<CODE>1234</CODE><IPADDRESS>127.0.0.1</IPADDRESS>", "PedPairResult").Element("RESULT").Value);
                Assert.Equal("SUCCESS", Send(ped, "START_SESSION", "<STORENUMBER>12</STORENUMBER><LANENUMBER>3</LANENUMBER>", "SessionStartResult").Element("RESULT").Value);
                var paid = Send(ped, "payment_request", "<AMOUNT>5.00</AMOUNT>", "PaymentRequestResult");
                Assert.Equal("5.00", paid.Element("APPROVED_AMOUNT").Value);
                Assert.Equal(paid.Element("CTROUTD").Value, Send(ped, "LAST_TRAN", "", "LastTranResult").Element("CTROUTD").Value);
                Assert.Equal(paid.Element("CTROUTD").Value, Send(ped, "GET_LAST_RESPONSE", "", "GetLastResponse").Element("CTROUTD").Value);
            }
        }

        [Fact]
        public void Bad_xml_missing_parameters_and_unknown_commands_get_the_fixed_failures()
        {
            using (var kernel = PluginKernel.Start("Cashless30"))
            {
                var ped = kernel.Channel<ICashless>();
                var bad = ped.PedMessenger(new CashlessData { Message = "<REQUEST><COMMAND>status" });
                Assert.Equal("BadRequestResponse", bad.Topic);
                Assert.Equal("60006", XElement.Parse(bad.Message).Element("RESULT_CODE").Value);
                Assert.Equal("60000", Send(ped, "PAYMENT_REQUEST", "", "PaymentRequestResult").Element("RESULT_CODE").Value);
                Assert.Equal("60007", Send(ped, "FLY", "", "DataReply").Element("RESULT_CODE").Value);
            }
        }

        [Fact]
        public void A_message_published_to_this_register_is_handed_once_to_receivepublishmessage()
        {
            using (var kernel = PluginKernel.Start("Cashless30"))
            {
                var ped = kernel.Channel<ICashless>();
                string register = Send(ped, "STATUS", "", "StatusReply").Element("REGISTER").Value;
                void Publish(string target, string message) => kernel.Hub.PublishAsync(JsonConvert.SerializeObject(new
                    { Topic = "DORBEDEX.POS.DATA_MESSAGE", Message = "<POS><TARGET>" + target + "</TARGET>" + message + "</POS>" })).Wait();
                Publish(register, "<MESSAGE>drawer open</MESSAGE>");
                Assert.Equal("drawer open", Send(ped, "RECEIVEPUBLISHMESSAGE", "<MAXWAIT>10</MAXWAIT>", "ReceivedPublshedMessage").Element("RESPONSE_TEXT").Value);
                Assert.Equal("empty", Send(ped, "RECEIVEPUBLISHMESSAGE", "<MAXWAIT>1</MAXWAIT>").Element("RESPONSE_TEXT").Value);

                // Not for a register whose number merely holds this one's digits; one without MESSAGE blocks none after it.
                Publish(register + "1", "<MESSAGE>not mine</MESSAGE>");
                Assert.Equal("empty", Send(ped, "RECEIVEPUBLISHMESSAGE", "<MAXWAIT>20</MAXWAIT>").Element("RESPONSE_TEXT").Value);
                Publish(register, "");
                Publish(register, "<MESSAGE>drawer closed</MESSAGE>");
                Assert.Equal("drawer closed", Send(ped, "RECEIVEPUBLISHMESSAGE", "<MAXWAIT>10</MAXWAIT>").Element("RESPONSE_TEXT").Value);
            }
        }
    }
}
