using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;
using ZaldeVio.Contracts.PosContracts.Exceptions;
using ZaldeVio.Contracts.PosContracts.Offers;
using ZaldeVio.Contracts.PosContracts.Promotion;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Exceptions;

namespace ZaldeVio.Plugins.Tests
{
    // 154 OffersClient as 152's OffersExtension calls it (IOffersClient through the kernel), with 151 Multichannel and its
    // third-party channel (102) pointed at a loopback offers server in the Multichannel section, as 111 writes it.
    public class OffersClientTests
    {
        // (the first kernel of a run compiles the service proxies: the plugin's service may open some seconds after Start)
        private static PluginKernel Wait(PluginKernel kernel, string logged)
        {
            kernel.WaitForLog(logged);
            return kernel;
        }

        private static PluginKernel Start(OffersServer offers)
        {
            var kernel = Wait(PluginKernel.Start("OffersClient", "Multichannel"), "Plugin ZaldeVio.Plugin.OffersClient.dll started!");
            MultichannelTests.AddChannel(kernel, "ThirdPartyOffersProvider", new Dictionary<string, string> { { "ServerEndpoint", offers.Url } });
            return Wait(kernel, "channel providers were created");
        }

        [Fact]
        public void A_mobile_code_is_looked_up_on_the_offers_server_kept_and_its_offer_redeemed_or_the_selected_one()
        {
            using (var offers = new OffersServer())
            using (var kernel = Start(offers))
            {
                var client = kernel.Channel<IOffersClient>();
                var customer = client.RetrieveCustomerByMobileCode("C11");
                Assert.Equal(11, customer.SelectedOffer.ServerId);

                Assert.Equal("C11", client.RetrieveCustomer(7, 11).SelectedOffer.GenericCouponCode);
                client.RedeemOffer(7, 11);
                Assert.Null(client.RetrieveCustomer(7, 11));
#pragma warning disable 618 // still called by 152's OffersExtension
                client.RetrieveCustomerByMobileCode("C12");
                client.RedeemCustomerSelectedOffer(7);
#pragma warning restore 618
                Assert.Equal(new[] { "coupons C11", "redeem 7/11", "coupons C12", "redeem 7/12" }, offers.Calls.ToArray());
            }
        }

        [Fact]
        public void A_code_with_a_bad_signature_and_a_second_redeem_are_refused()
        {
            using (var offers = new OffersServer())
            using (var kernel = Start(offers))
            {
                var client = kernel.Channel<IOffersClient>();
                var code = "OFFERV2;2001;11;7;Ann;20300101000000;20200101000000;20310101000000;" + new string('A', 128);
                Assert.Throws<OfferSignatureMismatchException>(() => client.RetrieveCustomerByMobileCode(code));
                Assert.Empty(offers.Calls);

                client.RetrieveCustomerByMobileCode("C11");
                client.RedeemOffer(7, 11);
                client.RetrieveCustomerByMobileCode("C11");
                Assert.ThrowsAny<Exception>(() => client.RedeemOffer(7, 11));
                Assert.Equal(new[] { "coupons C11", "redeem 7/11", "coupons C11", "redeem 7/11" }, offers.Calls.ToArray());
            }
        }

        [Fact]
        public void OffersClient_on_a_node_finds_the_Multichannel_that_111_adds_for_the_instance()
        {
            using (var offers = new OffersServer())
            using (var kernel = Np6IntegratorExtensionsTests.WithFoeChannel(Np6IntegratorExtensionsTests.Np6Integrator("OffersClient", "Multichannel"), offers.Url))
            {
                Wait(kernel.Start(), "Plugin ZaldeVio.Plugin.Multichannel.dll started!");
                Assert.Equal(11, kernel.Channel<IOffersClient>().RetrieveCustomerByMobileCode("C11").SelectedOffer.ServerId);
            }
        }

        private const string TenOff = @"<Promotion id=""2001"" redemptionMode=""OnTotal""><name>Ten off</name>
    <Conditions><SaleAmount minimum=""5"" /></Conditions><Actions><SetSaleDiscount discount=""10%"" /></Actions></Promotion>";

        private static RunOfferRequest Request(string saleStatus)
        {
            var sale = new Sale { Amount = 20, NetTotalAmount = 20, BeforeDiscountNetTotalAmount = 20, Type = "EAT_IN", SaleStatus = saleStatus };
            sale.SaleItems.Add(new SaleItem { Seq = 1, Qty = 2, Code = 100, UnitPrice = 10, NetUnitPrice = 10, TotalPrice = 20, Name = "Burger" });
            return new RunOfferRequest { CustomerId = 7, OfferId = 11, PromotionRequest = new PromotionRequest { State = new State { StoreId = 1234, LanguageCode = "en-US", Sale = sale } } };
        }

        [Fact]
        public void An_unknown_offer_and_an_on_total_offer_on_a_sale_in_progress_are_not_run()
        {
            using (var kernel = Wait(PluginKernel.Start("OffersClient"), "Plugin ZaldeVio.Plugin.OffersClient.dll started!"))
            {
                var client = kernel.Channel<IOffersClient>();
                var e = Assert.Throws<ExternalServiceCommunicationException>(() => client.RunOffer(Request("Totaled")));
                Assert.IsType<OffersInvalidTagIdException>(e.InnerException);

                client.RegisterOffer(7, 11, TenOff);
                var rejected = client.RunOffer(Request("InProgress")).RejectedPromotions.Single();
                Assert.Equal(PromotionRejectionCause.ConditionNotMet, rejected.PromotionRejectionCause);
            }
        }

        // Stands for the offers server behind the third-party channel: a coupon code "C<offer>" belongs to customer 7;
        // a pair is redeemed once, a second redeem is answered 409 with the provider's ErrorResponse JSON.
        private sealed class OffersServer : IDisposable
        {
            private readonly HttpListener _listener;
            private readonly HashSet<string> _redeemed = new HashSet<string>();
            public readonly string Url = "http://127.0.0.1:" + PluginKernel.FreePort() + "/";
            public readonly List<string> Calls = new List<string>();

            public OffersServer() => _listener = Loopback.Serve(Url, Answer);

            private Tuple<int, string> Answer(HttpListenerRequest request, string requestBody)
            {
                var path = request.Url.AbsolutePath.Trim('/').Split('/');   // coupons?GenericCouponCode=.. | offers/{customer}/{offer}/redeem
                string call, body;
                var ok = true;
                if (path[0] == "coupons")
                {
                    var code = request.QueryString["GenericCouponCode"];
                    call = "coupons " + code;
                    body = "{\"id\":7,\"displayName\":\"Ann\",\"selectedOffer\":{\"serverId\":" + code.Substring(1) +
                           ",\"promotionId\":2001,\"genericCouponCode\":\"" + code + "\"}}";
                }
                else
                {
                    call = "redeem " + path[1] + "/" + path[2];
                    ok = _redeemed.Add(path[1] + "/" + path[2]);
                    body = ok ? "{\"ResponseCode\":0}" : "{\"ErrorCode\":\"InvalidReward\",\"ErrorMessage\":\"already redeemed\"}";
                }
                lock (Calls) Calls.Add(call);
                return Tuple.Create(ok ? 200 : 409, body);
            }

            public void Dispose() => _listener.Close();
        }
    }
}
