/*
 * Implements the valleRo channel provider. The constructor installs no-op trace and logger objects
 * and a configuration built from no parameters. Initialize then rebuilds the configuration and
 * creates the WCF proxy, which customer, favorites, offers and redeem calls forward to.
 * Checkout-coupon operations and GenericRequest instead POST a JSON-wrapped GenericRequest to the
 * server endpoint's RestaurantRequest path and turn the reply into a GenericResponse. Setting
 * Trace or Logger also replaces the static TraceHelper and LoggerHelper instances, so every
 * provider shares the last values set.
 */
namespace ZaldeVio.Extension.Multichannel.Vallero
{
    #region Using Directive
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Text;
    using Contracts.PosContracts.Multichannel;
    using Extensions;
    using Framework;
    using Framework.Logging;
    using Framework.Tracing;
    using ZaldeVio.Contracts.PosContracts.CheckoutCoupon;
    using Newtonsoft.Json;
    #endregion

    public class ValleroChannelProvider : ChannelProviderBase
    {
        #region private fields
        private ITrace _trace;
        private ILogger _logger;
        #endregion

        #region fields
        /// <summary>
        /// Appended to the server endpoint's path to form the URI for generic requests.
        /// </summary>
        internal string RestaurantRequestPath = "/RestaurantRequest";
        #endregion

        #region properties
        /// <summary>
        /// The chained assignment also replaces the static TraceHelper.Trace, so whichever instance
        /// sets it last decides the trace used by code that reads the helper.
        /// </summary>
        public ITrace Trace { get { return _trace; } set { _trace = TraceHelper.Trace = value; } }
        public ILogger Logger { get { return _logger; } set { _logger = LoggerHelper.Log = value; } }
        /// <summary>
        /// Null until Initialize runs and again after Dispose; every proxy-backed method
        /// dereferences it without a check.
        /// </summary>
        public IWcfProxyServer WcfProxyServer { get; set; }
        public ValleroChannelProviderConfiguration Configuration { get; private set; }
        #endregion

        public ValleroChannelProvider()
        {
            Trace = EmptyTrace.Instance;
            Logger = EmptyLogger.Instance;

            // Building from an empty dictionary means Configuration is never null, even before
            // Initialize is called.
            Configuration = ValleroChannelProviderConfiguration.FromParameters(EmptyDictionary);
        }

        public override void Initialize(IDictionary<string, string> parameters)
        {
            Configuration = ValleroChannelProviderConfiguration.FromParameters(parameters);
            Logger.WriteDebug("Creating a new Wcf Proxy server");
            Logger.WriteDebug("Server Endpoint value: {0}".Fmt(Configuration.ServerEndpoint));
            Logger.WriteDebug("Offers Server Endpoint value: {0}".Fmt(Configuration.OffersServerEndpoint));
            // The proxy gets the endpoints, credentials, timeout, payload limit and layout from
            // the configuration just parsed, so calling Initialize again replaces both.
            WcfProxyServer = new DefaultWcfProxyServer(Configuration.ServerEndpoint, DefaultWcfProxyServer.DefaultHttpBinding(), Configuration.OffersServerUser,
                Configuration.OffersServerPassword, Configuration.OffersServerEndpoint, Configuration.ServerAccessTimeout, Configuration.MaxPayloadSize, Configuration.CustomerInfoLayout);
        }

        public override void Dispose()
        {
            // Only drops the proxy reference; proxy-backed calls made afterwards hit a null
            // reference.
            WcfProxyServer = null;
        }

        public override ProviderResponse<CustomerInfo> GetCustomerData(string userName)
        {
            Logger.WriteDebug("Get Customer {0} data from {1}".Fmt(userName, Configuration.MarketId));
            return WcfProxyServer.GetCustomerData(Configuration.MarketId, Configuration.ApplicationName, Configuration.LanguageName, userName);
        }

        public override ProviderResponse<CustomerFavorites> GetFavorites(string userName)
        {
            Logger.WriteDebug("Getting {0} favorites from {1}".Fmt(userName, Configuration.MarketId));
            return WcfProxyServer.GetFavorites(Configuration.MarketId, Configuration.ApplicationName, userName);

        }

        public override ProviderResponse<Contracts.PosContracts.Offers.CustomerData> GetCustomerOffersData(string tagId)
        {
            return WcfProxyServer.GetCustomerOffersData(tagId);
        }

        public override ProviderResponse<Contracts.PosContracts.Offers.CustomerData> RetrieveCustomerByMobileCode(string code)
        {
            return WcfProxyServer.RetrieveCustomerByMobileCode(code);
        }

        public override ProviderResponse<Contracts.PosContracts.Offers.CustomerData> RetrieveCustomerByRandomCode(string code)
        {
            // Unlike the other lookups, this one is scoped by the configured store id.
            return WcfProxyServer.RetrieveCustomerByValleroRandomCode(Configuration.StoreId, code);
        }

        public override ProviderResponse<Contracts.PosContracts.Offers.CustomerDataWithOffers> GetCustomerWithOffersData(string tagId)
        {
            return WcfProxyServer.GetCustomerWithOffersData(tagId);
        }

        public override ProviderResponse RedeemOffers(RedeemOffersParameters parameters)
        {
            // Overwrites whatever store id the caller set, which changes the caller's own
            // parameters object.
            parameters.StoreId = Configuration.StoreId;
            WcfProxyServer.RedeemOffers(parameters);
            return true;
        }

        public override ProviderResponse<CheckoutCouponData> GenerateCheckoutCoupon(GenerateCheckoutCouponRequest request)
        {
            var parameters = request.ToDictionary();
            // The dictionary from the request is copied into a concrete Dictionary because
            // GenericValleroRequest takes that type.
            var response = GenericValleroRequest("GenerateCheckoutCoupon", new Dictionary<string, string>(parameters));
            if (!response.Success) throw new CouponNotGeneratedException();

            return CheckoutCouponData.FromDictionary(response.Parameters);
        }

        public override ProviderResponse<CheckoutCouponData> GetCheckoutCoupon(string couponCode)
        {
            var parameters = new Dictionary<string, string>
            {
                {"couponCode", couponCode},
            };
            var response = GenericValleroRequest("GetCheckoutCoupon", parameters);
            // A reply with Success false becomes a typed exception, so callers never get a failed
            // coupon lookup as a return value.
            if (!response.Success) throw new CouponNotFoundException(string.Format("Could not retrieve coupon with code: {0}", couponCode));

            return CheckoutCouponData.FromDictionary(response.Parameters);
        }

        public override ProviderResponse<CheckoutCouponData> RedeemCheckoutCoupon(string couponCode)
        {
            var parameters = new Dictionary<string, string>
            {
                {"couponCode", couponCode},
            };
            var response = GenericValleroRequest("RedeemCheckoutCoupon", parameters);
            if (!response.Success) throw new CouponNotRedeemedException(string.Format("Could not redeem coupon with code: {0}", couponCode));

            return CheckoutCouponData.FromDictionary(response.Parameters);
        }

        public override ProviderResponse CancelCheckoutCoupon(string couponCode)
        {
            var parameters = new Dictionary<string, string>
            {
                {"couponCode", couponCode},
            };
            var response = GenericValleroRequest("CancelCheckoutCoupon", parameters);
            if (!response.Success) throw new CouponNotCancelledException(string.Format("Could not cancel coupon with code: {0}", couponCode));

            return true;
        }

        public override ProviderResponse<GenericResponse> GenericRequest(string action, Dictionary<string, string> parameters = null, string payload = null)
        {
            // The GenericResponse is returned without a success check, unlike the coupon methods,
            // so the caller must read Success itself.
            return GenericValleroRequest(action, parameters, payload);
        }

        /// <summary>
        /// Builds the request from the configured store id and the arguments, serializes its
        /// wrapper, POSTs it, and then either returns the converted reply or, if the server sent an
        /// HTTP error response, lets the error handler see the headers and returns null when the
        /// handler does not throw.
        /// </summary>
        private GenericResponse GenericValleroRequest(string action, Dictionary<string, string> parameters = null, string payload = null)
        {
            var requestUri = CreateGenericRequestUri();
            var request = new GenericRequest
            {
                StoreId = Configuration.StoreId,
                Action = action,
                Parameters = parameters,
                Payload = payload,
            };
            var json = JsonConvert.SerializeObject(GenericRequestWrapper.FromGenericRequest(request));
            // The bytes are UTF-8 without a byte order mark, and their count, not the string
            // length, sets ContentLength: "é" is one char but two bytes.
            var encodedData = Utf8Encoding.GetBytes(json);

            if (Trace.IsEnabled)
            {
                Trace.Write("Sending Generic VALLERO Request\n{0}".Fmt(json));
            }

            var webRequest = (HttpWebRequest)WebRequest.Create(requestUri);
            webRequest.ContentType = "application/json; charset=utf-8";
            webRequest.ContentLength = encodedData.Length;
            webRequest.Method = WebRequestMethods.Http.Post;

            // The body must be written in full and the stream closed before GetResponse is called,
            // or the declared length would not match.
            using (var outputStream = webRequest.GetRequestStream())
            {
                outputStream.Write(encodedData, 0, encodedData.Length);
                outputStream.Flush();
            }

            var jsonResponse = "{}";
            try
            {
                // HttpWebRequest throws WebException for error status codes, so non-success
                // replies take the catch path below.
                var webResponse = (HttpWebResponse)webRequest.GetResponse();
                var responseStream = webResponse.GetResponseStream();
                using (var reader = new StreamReader(responseStream))
                {
                    jsonResponse = reader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                // No Response means the server never replied (for example a connection failure),
                // so there are no headers to inspect and the exception is rethrown.
                if (ex.Response == null) throw;
                using (ex.Response)
                {
                    // The error handler gets the response headers together with the request JSON;
                    // the using block disposes the error response afterwards.
                    ValleroErrorHandler.ProcessHttpHeader(ex.Response.Headers, json);
                }
                return null;
            }

            if (Trace.IsEnabled)
            {
                Trace.Write("Generic VALLERO Request Result\n{0}".Fmt(jsonResponse));
            }

            // The raw body is checked together with the request JSON before it is deserialized.
            ValleroErrorHandler.ProcessHttpResponse(jsonResponse, json);

            var response = JsonConvert.DeserializeObject<GenericResponseWrapper>(jsonResponse);

            // An unsuccessful reply is logged with the action, the request body and the response
            // body, but it is still converted and returned.
            if (!response.Success)
                Logger.Write(ProviderErrorCode.Vallero_GenericRequestNotSuccessfulWithBody, action, json, jsonResponse);

            return response.ToGenericResponse();
        }

        private Uri CreateGenericRequestUri()
        {
            var baseUrl = Configuration.ServerEndpoint;
            var host = baseUrl.Host;
            var port = baseUrl.Port;
            var path = (baseUrl.AbsolutePath + RestaurantRequestPath)
                .ReplaceConsecutiveDuplicates("/");

            return new UriBuilder
            {
                Scheme = baseUrl.Scheme,
                Host = host,
                Path = path,
                Port = port
            }.Uri;
        }

        /// <summary>
        /// Passing false leaves out the byte order mark, so the request body starts directly with
        /// the JSON text.
        /// </summary>
        private static readonly UTF8Encoding Utf8Encoding = new UTF8Encoding(false);
        /// <summary>
        /// A shared instance that only the constructor reads.
        /// </summary>
        private static readonly IDictionary<string, string> EmptyDictionary = new Dictionary<string, string>();
    }
}
