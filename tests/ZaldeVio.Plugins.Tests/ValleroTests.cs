using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZaldeVio.Contracts.PosContracts.CheckoutCoupon;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugins.Tests
{
    // 151 Multichannel with 101 Vallero beside it (plugins/Multichannel/), its channel set in the Multichannel section
    // as 111 writes it: ChannelType "valleRo", the offers server and the restaurant endpoint on loopback.
    public class ValleroTests
    {
        private static IMultichannel Start(PluginKernel kernel, ValleroServer server)
        {
            MultichannelTests.AddChannel(kernel, "valleRo", new Dictionary<string, string>
            {
                { "ServerEndpoint", server.Url + "ROI/Customer" }, { "OffersServerEndpoint", server.Url + "offers" },
                { "OffersServerUser", "pos@store" }, { "OffersServerPassword", "secret" }, { "StoreId", "42" }
            });
            kernel.WaitForLog("channel providers were created");
            return kernel.Channel<IMultichannel>();
        }

        [Fact]
        public void A_customer_is_retrieved_with_its_offers()
        {
            using (var server = new ValleroServer())
            using (var kernel = PluginKernel.Start("Multichannel"))
            {
                var multichannel = Start(kernel, server);
                var info = multichannel.GetCustomerData("zoe@mail");
                var customer = multichannel.GetCustomerWithOffersData("TAG7");

                Assert.Equal(new object[] { 7, "Zoë", "Lind" }, new object[] { info.Id, info.FirstName, info.LastName });
                Assert.Equal(7, customer.ServerId);
                Assert.Equal("Zoe", customer.DisplayNameAnsi);
                Assert.Equal(new long[] { 11, 12 }, customer.Offers.Select(o => o.Id).ToArray());
                Assert.Equal("Free fries", customer.Offers[0].ShortDescription);
                // a result code other than 1 from the customer service is refused
                Assert.ThrowsAny<Exception>(() => multichannel.GetCustomerData("nobody@mail"));
            }
        }

        [Fact]
        public void A_redeemed_offer_is_refused_the_second_time()
        {
            using (var server = new ValleroServer())
            using (var kernel = PluginKernel.Start("Multichannel"))
            {
                var multichannel = Start(kernel, server);
                var offer = new RedeemOffersParameters { CustomerId = 7, OffersId = new long[] { 11 }, StoreId = 1 };

                multichannel.RedeemOffers(offer);
                var refused = Assert.ThrowsAny<Exception>(() => multichannel.RedeemOffers(offer));

                Assert.Contains("OfferAlreadyRedeemed", refused.Message);
                // the store id comes from the channel's configuration, not from the caller
                Assert.Equal(new[] { "login", "redeem 42/7/11", "redeem 42/7/11" }, server.Calls.ToArray());
            }
        }

        [Fact]
        public void A_generated_checkout_coupon_is_found_by_its_code_and_an_unknown_code_is_not()
        {
            using (var server = new ValleroServer())
            using (var kernel = PluginKernel.Start("Multichannel"))
            {
                var multichannel = Start(kernel, server);

                var coupon = multichannel.GenerateCheckoutCoupon(new GenerateCheckoutCouponRequest { StoreId = 42, PosId = 3, PromotionId = 900, ExpirationDays = 30 });
                var found = multichannel.GetCheckoutCoupon(coupon.CouponCode);

                Assert.Equal(900, found.PromotionId);
                Assert.Equal(3, found.PosId);
                Assert.ThrowsAny<Exception>(() => multichannel.GetCheckoutCoupon("UNKNOWN"));
            }
        }

        // Stands for the valleRo servers: the customer service (SOAP GetCustomerData on the ServerEndpoint), the offers
        // server (the JSON routes of 101's IOffersService: login, customerWithOffersByTag, redeemOffers; a second redeem of
        // an offer is a fault with ErrorCode 18, OfferAlreadyRedeemed) and the restaurant endpoint (POST .../RestaurantRequest:
        // GenerateCheckoutCoupon keeps the coupon, GetCheckoutCoupon finds it).
        private sealed class ValleroServer : IDisposable
        {
            private readonly HttpListener _listener;
            private readonly HashSet<string> _redeemed = new HashSet<string>();
            private readonly Dictionary<string, JArray> _coupons = new Dictionary<string, JArray>();
            public readonly string Url = "http://127.0.0.1:" + PluginKernel.FreePort() + "/";
            public readonly List<string> Calls = new List<string>();

            public ValleroServer() => _listener = Loopback.Serve(Url, Answer);

            private Tuple<int, string> Answer(HttpListenerRequest request, string body)
            {
                var status = 200;
                string answer;
                switch (request.Url.AbsolutePath)
                {
                    case "/offers/login":
                        Calls.Add("login");
                        answer = "{\"sessionId\":\"S1\"}";
                        break;
                    case "/offers/customerWithOffersByTag":
                        answer = request.QueryString["sessionId"] != "S1" ? Fault(2, out status)
                            : "{\"customer\":{\"id\":7,\"tagId\":\"" + request.QueryString["tagId"] + "\",\"displayName\":\"Zoë\",\"offers\":["
                              + "{\"Id\":11,\"ShortDescription\":\"Free fries\"},{\"Id\":12,\"ShortDescription\":\"Free drink\"}]}}";
                        break;
                    case "/offers/redeemOffers":
                        var redeem = JObject.Parse(body);
                        var key = redeem["storeId"] + "/" + redeem["userId"] + "/" + string.Join(",", redeem["offerIds"]);
                        Calls.Add("redeem " + key);
                        answer = _redeemed.Add(key) ? "" : Fault(18, out status);
                        break;
                    case "/ROI/Customer":
                        // the customer service's SOAP reply (ICustomerService.GetCustomerData): result code 1 and the customer
                        var user = System.Xml.Linq.XElement.Parse(body).Descendants(System.Xml.Linq.XName.Get("userName", "http://tempuri.org/")).Single().Value;
                        answer = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><GetCustomerDataResponse xmlns=\"http://tempuri.org/\">"
                            + "<GetCustomerDataResult xmlns:a=\"http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Common.CustomClasses\">"
                            + "<a:Data xmlns:b=\"http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Customer.Contracts\"><b:CustomerID>7</b:CustomerID>"
                            + "<b:FirstName>Zoë</b:FirstName><b:LastName>Lind</b:LastName></a:Data><a:ResultCode>" + (user == "zoe@mail" ? 1 : 2) + "</a:ResultCode>"
                            + "</GetCustomerDataResult></GetCustomerDataResponse></s:Body></s:Envelope>";
                        break;
                    case "/ROI/Customer/RestaurantRequest":
                        var generic = JObject.Parse(body);
                        var parameters = (JArray)generic["Parameters"];
                        var code = (string)parameters.FirstOrDefault(p => (string)p["Key"] == "couponCode")?["Value"];
                        if ((string)generic["Action"] == "GenerateCheckoutCoupon")
                        {
                            code = "CC" + (_coupons.Count + 1);
                            parameters.Add(new JObject { { "Key", "CouponCode" }, { "Value", code } });
                            _coupons[code] = parameters;
                        }
                        answer = new JObject { { "Success", code != null && _coupons.ContainsKey(code) }, { "Parameters", code != null && _coupons.ContainsKey(code) ? _coupons[code] : new JArray() } }.ToString();
                        break;
                    default:
                        answer = Fault(16, out status);
                        break;
                }
                return Tuple.Create(status, answer);
            }

            private static string Fault(int errorCode, out int status)
            {
                status = 400;
                return "{\"ErrorCode\":" + errorCode + "}";
            }

            public void Dispose() => _listener.Close();
        }
    }
}
