/*
 * Connects the point-of-sale channel contract to an HTTP offers service. Initialize loads the
 * configuration and sets the client's base address and optional Basic authorization; after that,
 * customer lookups, offer redemptions and generic actions become relative HTTP calls against that
 * address. Each public override starts an async request and blocks on its result, so callers get
 * synchronous answers, while the redemptions in one call still run concurrently. Lookup errors
 * from the service are turned into the platform's offer exceptions. Generic actions are routed by
 * name through a handler table, and unknown actions go to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json.Linq;
using ZaldeVio.Contracts.PosContracts.Exceptions;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Contracts.PosContracts.Offers;
using ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Exceptions;
using ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions;
using ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Models;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Tracing;
namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider
{
    // ReSharper disable once InconsistentNaming
    public class ThirdPartyOffersProviderChannelProvider : ChannelProviderBase
    {
        #region Constants

        /// <summary>
        /// Relative path for customer lookups by coupon code; the query string is added by
        /// RetrieveCustomerByCodeAsync.
        /// </summary>
        public const string Coupons = "coupons";

        /// <summary>
        /// Format templates: {0} takes the customer id and {1} the offer id, so customer 42 and
        /// offer 7 give "offers/42/7/redeem".
        /// </summary>
        public const string Redeem = "offers/{0}/{1}/redeem";
        public const string UndoRedeem = "offers/{0}/{1}/undoRedeem";

        public const string IdentifiedSales = "identifiedSales";

        #endregion

        #region Fields

        private const StringComparison IgnoreCase = StringComparison.InvariantCultureIgnoreCase;

        private readonly HttpClient _httpClient;
        private readonly Configuration _configuration;
        /// <summary>
        /// Maps generic action names to handlers. Its comparer ignores case, so "undoredeem" and
        /// "UNDOREDEEM" both reach UndoRedeemOfferAsync.
        /// </summary>
        private readonly Dictionary<string, GenericRequestHandler> _genericRequestHandlers;

        #endregion

        #region Constructors

        public ThirdPartyOffersProviderChannelProvider()
        {
            // The handler decompresses gzip or deflate response bodies before the JSON readers
            // below see them.
            var httpClientHandler = new HttpClientHandler
            {
                AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate
            };

            _configuration = new Configuration();
            _httpClient = new HttpClient(httpClientHandler);
            _genericRequestHandlers = new Dictionary<string, GenericRequestHandler>(StringComparer.InvariantCultureIgnoreCase)
            {
                { "UndoRedeem", UndoRedeemOfferAsync },
                { "UploadSales", UploadSalesAsync }
            };
        }

        #endregion

        #region Properties

        /// <summary>
        /// These three are set by the factory right after construction, and before Initialize uses
        /// Logger.
        /// </summary>
        public ITrace Trace { get; set; }

        public ILogger Logger { get; set; }

        public bool IsDebug { get; set; }

        private HttpClient HttpClient { get { return _httpClient; } }
        private Configuration Configuration { get { return _configuration; } }
        private Dictionary<string, GenericRequestHandler> GenericRequestHandlers { get { return _genericRequestHandlers; } }

        #endregion

        #region ChannelProviderBase Members

        /// <summary>
        /// Must run before any request, because every request path is relative and resolves only
        /// against the BaseAddress set here. HttpClient throws if BaseAddress is changed after it
        /// has sent a request, so calling this a second time after traffic fails.
        /// </summary>
        public override void Initialize(IDictionary<string, string> parameters)
        {
            Configuration.Reconfigure(parameters);

            var serverEndpoint = Configuration.ServerEndpoint;
            var authorization = Configuration.Authorization;

            // Configure the base address.
            HttpClient.BaseAddress = serverEndpoint;
            Logger.WriteDebug("Using {0} as Server Endpoint.".Fmt(serverEndpoint));

            // Initialize the Authentication.
            if (authorization.IsNotNullOrWhiteSpace())
            {
                Logger.WriteDebug("Using Basic Authorization.");
                // The configured string is sent unchanged as the Basic parameter, so it must
                // already be in the encoded form that scheme expects.
                HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authorization);
            }
            else
            {
                Logger.WriteDebug("Not using Basic Authorization.");
            }
        }

        public override ProviderResponse<CustomerData> RetrieveCustomerByMobileCode(String code)
        {
            Logger.WriteDebug("Retrieving Customer by Mobile Code: {0}".Fmt(code));
            // Mobile codes are sent with IsManual false and random codes with IsManual true; both
            // otherwise take the same lookup path.
            return RetrieveCustomerByCode(code, false);
        }

        public override ProviderResponse<CustomerData> RetrieveCustomerByRandomCode(String code)
        {
            Logger.WriteDebug("Retrieving Customer by Random Code: {0}".Fmt(code));
            return RetrieveCustomerByCode(code, true);
        }

        public override ProviderResponse RedeemOffers(RedeemOffersParameters parameters)
        {
            // A null offer list becomes empty, so no requests are made and the call still reports
            // success.
            var redeemOfferInfos = (parameters.RedeemOffersInfo ?? Enumerable.Empty<RedeemOfferInfo>()).ToArray();
            var redeemOfferInfosText = redeemOfferInfos.Select(
                    o => "{{ Offer ID: {0}, Generic Coupon Code: {1} }}".Fmt(o.OfferId, o.GenericCouponCode))
                .Join(", ");

            Logger.WriteDebug("Redeeming the following Offers for Customer {0} (Overridden: {1}): [{2}]"
                .Fmt(parameters.CustomerId, parameters.Overriden, redeemOfferInfosText));

            // Every request is started before any is awaited, so the redemptions run concurrently.
            // Each request carries the configured store and country plus the shared customer and
            // override flag.
            var tasks = redeemOfferInfos.Select(redeemOfferInfo => new RedeemRequest
                {
                    StoreId = Configuration.StoreId,
                    CountryCode = Configuration.CountryCode,
                    Overridden = parameters.Overriden,
                    CustomerId = parameters.CustomerId,
                    OfferId = redeemOfferInfo.OfferId,
                    GenericCouponCode = redeemOfferInfo.GenericCouponCode
                })
                .Select(RedeemOfferAsync)
                .ToArray();

            // Blocks until all redemptions finish. If any of them failed, WaitAll throws an
            // AggregateException holding every failure, and true is never returned.
            Task.WaitAll(tasks);
            return true;
        }

        public override ProviderResponse<GenericResponse> GenericRequest(string action, Dictionary<string, string> parameters = null, string payload = null)
        {
            GenericRequestHandler requestHandler;
            if (!GenericRequestHandlers.TryGetValue(action, out requestHandler))
            {
                Logger.WriteDebug("Bypassing Generic Request for action {0}.".Fmt(action));
                return base.GenericRequest(action, parameters, payload);
            }
            Logger.WriteDebug("Processing Generic request for action {0}.".Fmt(action));
            // Blocks on the async handler. A failure inside it surfaces from Result wrapped in an
            // AggregateException.
            return requestHandler(parameters, payload).Result;
        }

        public override void Dispose()
        {
            // Cancels requests still in flight before the client and its handler are released.
            HttpClient.CancelPendingRequests();
            HttpClient.Dispose();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Blocks on the async lookup. On failure, only the last RequestException among the inner
        /// exceptions is checked, in fixed order: coupon not found, invalid loyalty card, inactive
        /// card, invalid coupon. The first match is thrown as the platform exception. If none
        /// match, the aggregate exception is thrown as is.
        /// </summary>
        private CustomerData RetrieveCustomerByCode(string code, bool isManual)
        {
            CustomerData customerData;
            AggregateException exception;

            if (!RetrieveCustomerByCodeAsync(code, isManual).TryGetResult(out customerData, out exception))
            {
                var requestException = exception
                    .InnerExceptions.OfType<RequestException>()
                    .LastOrDefault();

                if (requestException.IsCouponNotFound())
                {
                    throw new OffersInvalidTagIdException();
                }

                if (requestException.IsInvalidLoyaltyCard())
                {
                    throw new OffersInvalidLoyaltyCardException();
                }

                if (requestException.IsInactiveCard())
                {
                    throw new OffersInactiveLoyaltyCardException();
                }

                if (requestException.IsInvalidCoupon())
                {
                    throw new OffersInvalidRewardException();
                }

                throw exception;
            }

            // A successful lookup is still rejected when its selected offer is already marked
            // redeemed.
            if (customerData != null && customerData.SelectedOffer != null && customerData.SelectedOffer.Redeemed)
            {
                throw new OffersAlreadyRedeemedException("Offers with code '{0}' was already redeemed.".Fmt(code));
            }

            return customerData;
        }

        /// <summary>
        /// Builds the query from the configured store and country plus the code, then GETs it, logs
        /// it and deserializes the body as CustomerData once the status passes EnsureSuccess.
        /// </summary>
        private async Task<CustomerData> RetrieveCustomerByCodeAsync(string code, bool isManual)
        {
            var uriBuilder = new UriBuilder(Configuration.ServerEndpoint)
            {
                Path = Coupons,
                Query = new CouponRequest
                {
                    StoreId = Configuration.StoreId,
                    CountryCode = Configuration.CountryCode,
                    GenericCouponCode = code,
                    IsManual = isManual
                }.UrlEncode()
            };

            // Only the query is kept, after the relative path, so the request resolves against the
            // client's BaseAddress, which Initialize sets to the same endpoint.
            var requestUri = Coupons + uriBuilder.Uri.Query;
            var response = await HttpClient.GetAsync(requestUri);

            await LogAndTraceResponseContentAsync(requestUri, response);
            return await response.EnsureSuccess().DeserializeContentJsonAsAsync<CustomerData>();
        }

        private async Task RedeemOfferAsync(RedeemRequest request)
        {
            var redeem = Redeem.Fmt(request.CustomerId, request.OfferId);
            // The whole request object is the JSON body; the customer and offer ids also appear in
            // the path.
            var response = await HttpClient.PostJsonAsync(redeem, request);

            await LogAndTraceResponseContentAsync(redeem, response);
            response.EnsureSuccess();
        }

        private async Task<GenericResponse> UndoRedeemOfferAsync(IDictionary<string, string> parameters, string payload)
        {
            // The incoming parameters become a JSON object. Its CustomerId and OfferId fill the
            // path, and the whole object is posted as the body.
            var request = parameters.ToJson();

            var undoRedeemCustomerOffer = UndoRedeem.Fmt(
                request.GetValue("CustomerId"),
                request.GetValue("OfferId"));

            var response = await HttpClient.PostJsonAsync(undoRedeemCustomerOffer, request);

            await LogAndTraceResponseContentAsync(undoRedeemCustomerOffer, response);
            var jsonResponse = await response.EnsureSuccess().DeserializeContentJsonAsAsync<JObject>();

            // Adds the numeric HTTP status to the returned JSON. Newtonsoft's Add throws if the
            // service already sent a "Status" property.
            jsonResponse.Add("Status", (Int32)response.StatusCode);

            // Success depends on the service's ResponseCode, not on HTTP: a missing code counts as
            // 0, and a body with ResponseCode 3 gives Success false even after a 2xx status.
            return new GenericResponse
            {
                Payload = jsonResponse.ToString(),
                ContentType = GenericResponse.JsonContentType,
                Success = Convert.ToInt32(jsonResponse.GetValue("ResponseCode") ?? 0) == 0
            };
        }

        private async Task<GenericResponse> UploadSalesAsync(IDictionary<string, string> parameters, string payload)
        {
            var request = parameters.ToJson();

            // When PayloadEncoding is "gzip" in any case, the payload is treated as Base64 of
            // gzipped JSON; otherwise it is parsed as plain JSON text.
            var payloadEncoding = (string)request.GetValue("PayloadEncoding");
            var sales = string.Equals(payloadEncoding, "gzip", StringComparison.InvariantCultureIgnoreCase)
                ? payload.DecodeAsBase64().DecompressAsGZip().ReadJson()
                : payload.ParseJson();

            // The decoded sales are nested under "Sales" next to the caller's parameters and
            // posted to the identifiedSales path.
            request.Add("Sales", sales);
            var response = await HttpClient.PostJsonAsync(IdentifiedSales, request);

            await LogAndTraceResponseContentAsync(IdentifiedSales, response);
            var jsonResponse = await response.EnsureSuccess().DeserializeContentJsonAsAsync<JObject>();

            jsonResponse.Add("Status", (Int32)response.StatusCode);

            return new GenericResponse
            {
                Payload = jsonResponse.ToString(),
                ContentType = GenericResponse.JsonContentType,
                Success = Convert.ToInt32(jsonResponse.GetValue("ResponseCode") ?? 0) == 0
            };
        }

        /// <summary>
        /// Reads the body only when debug logging or tracing is on, so with both off the content is
        /// left for the caller's deserialization alone.
        /// </summary>
        private async Task LogAndTraceResponseContentAsync(string requestUri, HttpResponseMessage response)
        {
            var isTracing = Trace.IsEnabled;
            if (IsDebug || isTracing)
            {
                var text = await response.Content.ReadAsStringAsync();
                var log = "Response for {0}\nStatus Code: {1}\nResponse Body: {2}"
                    .Fmt(requestUri, response.StatusCode, text);

                if (IsDebug) Logger.WriteDebug(log);
                if (isTracing) Trace.Write(log);
            }
        }

        #endregion

        #region Embedded Types

        /// <summary>
        /// Signature shared by the entries of the generic action table: the caller's parameters and
        /// raw payload in, a JSON GenericResponse out.
        /// </summary>
        private delegate Task<GenericResponse> GenericRequestHandler(IDictionary<string, string> parameters, string payload);

        #endregion
    }
}
