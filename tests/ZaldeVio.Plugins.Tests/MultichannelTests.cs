using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugins.Tests
{
    // 151 Multichannel with 102 ThirdPartyOffersProvider beside it (plugins/Multichannel/), its channel set in the
    // Multichannel section as 111 writes it: ChannelType "ThirdPartyOffersProvider", ServerEndpoint on loopback.
    public class MultichannelTests
    {
        private static void AddChannel(PluginKernel kernel, string endpoint) =>
            AddChannel(kernel, "ThirdPartyOffersProvider", new Dictionary<string, string> { { "ServerEndpoint", endpoint } });

        /// <summary>Adds a channel of the given type and parameters to the node's Multichannel section, as 111 writes it.</summary>
        internal static void AddChannel(PluginKernel kernel, string channelType, IDictionary<string, string> parameters)
        {
            var configuration = kernel.Microkernel.CompositionContainer.GetExportedValue<IConfigurationManager>();
            Section section = null;
            for (var i = 0; i < 100 && (section = configuration.ReadNodeSection("Multichannel", "Node1")) == null; i++) Thread.Sleep(100);
            Assert.True(section != null, kernel.Log);
            section = section.Clone();
            var channel = System.Linq.Enumerable.Single(section.ListSubSections, l => l.Name == "Channels").Add();
            channel.Get("ChannelType").ValueString = channelType;
            foreach (var pair in parameters)
            {
                var parameter = System.Linq.Enumerable.Single(channel.ListSubSections, l => l.Name == "Parameters").Add();
                parameter.Get("Key").ValueString = pair.Key;
                parameter.Get("Value").ValueString = pair.Value;
            }
            configuration.UpdateNodeSection(section, "Node1");
        }

        private static RedeemOffersParameters Offer11() => new RedeemOffersParameters
        {
            CustomerId = 7, RedeemOffersInfo = new[] { new RedeemOfferInfo { OfferId = 11, GenericCouponCode = "C11" } }
        };

        [Fact]
        public void A_redeemed_offer_is_refused_until_its_redeem_is_undone()
        {
            using (var offers = new OffersServer())
            using (var kernel = PluginKernel.Start("Multichannel"))
            {
                AddChannel(kernel, offers.Url);
                var multichannel = kernel.Channel<IMultichannel>();
                kernel.WaitForLog("channel providers were created");

                multichannel.RedeemOffers(Offer11());
                Assert.ThrowsAny<Exception>(() => multichannel.RedeemOffers(Offer11()));

                // (a payload is given: Mono's web formatter reads a query parameter missing from the request as the body)
                var undo = multichannel.GenericValleroRequest("UndoRedeem", new Dictionary<string, string> { { "CustomerId", "7" }, { "OfferId", "11" } }, "{}");
                Assert.Equal(GenericResponse.JsonContentType, undo.ContentType);
                multichannel.RedeemOffers(Offer11());
                Assert.Equal(new[] { "redeem 7/11", "redeem 7/11", "undoRedeem 7/11", "redeem 7/11" }, offers.Calls.ToArray());
            }
        }

        // Stands for the third-party offers server: keeps the redeemed customer/offer pairs; a second redeem of a
        // pair, or an undo of a pair not redeemed, is answered 409 with the provider's ErrorResponse JSON.
        private sealed class OffersServer : IDisposable
        {
            private readonly HttpListener _listener;
            private readonly HashSet<string> _redeemed = new HashSet<string>();
            public readonly string Url = "http://127.0.0.1:" + PluginKernel.FreePort() + "/";
            public readonly List<string> Calls = new List<string>();

            public OffersServer() => _listener = Loopback.Serve(Url, Answer);

            private Tuple<int, string> Answer(HttpListenerRequest request, string body)
            {
                var path = request.Url.AbsolutePath.Trim('/').Split('/');   // offers/{customer}/{offer}/{action}
                var pair = path[1] + "/" + path[2];
                var action = path[3];
                lock (Calls) Calls.Add(action + " " + pair);
                var done = action == "redeem" ? _redeemed.Add(pair) : _redeemed.Remove(pair);
                return done ? Tuple.Create(200, "{\"ResponseCode\":0}")
                    : Tuple.Create(409, "{\"ErrorCode\":\"" + (action == "redeem" ? "InvalidReward" : "CouponNotRedeemed") + "\",\"ErrorMessage\":\"" + action + " refused for " + pair + "\"}");
            }

            public void Dispose() => _listener.Close();
        }
    }
}
