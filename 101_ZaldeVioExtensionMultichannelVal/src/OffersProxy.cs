namespace ZaldeVio.Extension.Multichannel.Vallero
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.ServiceModel.Web;
    using System.Text;
    using Contracts.PosContracts.Exceptions;
    using Contracts.PosContracts.Multichannel;
    using Framework;
    using Framework.Exceptions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using OffersServer.ServiceModel.Exceptions;
    using OffersService;
    using OffersService.Data;

    /// <summary>
    /// Calls the offers server's JSON operations (the routes and methods IOffersService declares) with the configured
    /// user's session: it logs in on first use and once more when the server reports the session invalid. A fault
    /// the server returns is thrown as the POS contract's exception for its error code.
    /// </summary>
    public class OffersProxy : IOffersProxy
    {
        private readonly string _userName;
        private readonly string _userPassword;
        private readonly Uri _offersEndPoint;
        private readonly TimeSpan _timeout;
        private readonly int _maxPayloadSize;
        private string _sessionId;

        public OffersProxy(string userName, string userPassword, Uri offersEndPoint, TimeSpan serverCommunicationTimeout, int maxPayloadSize)
        {
            _userName = userName;
            _userPassword = userPassword;
            _offersEndPoint = offersEndPoint;
            _timeout = serverCommunicationTimeout;
            _maxPayloadSize = maxPayloadSize;
        }

        public GetCustomerResponse GetCustomerOffersDataFromServer(string tagId)
        {
            return WithSession(session => Send<GetCustomerResponse>("GetCustomerByTagId", null, tagId, session));
        }

        public GetCustomerResponse RetrieveCustomerByMobileCode(string code)
        {
            return WithSession(session => Send<GetCustomerResponse>("RetrieveCustomerByMobileCode", null, code, session));
        }

        public GetCustomerResponse RetrieveCustomerByValleroRandomCode(int storeId, string code)
        {
            return WithSession(session => Send<GetCustomerResponse>("RetrieveCustomerByValleroRandomCode", null, storeId.ToString(), code, session));
        }

        public GetCustomerWithOffersResponse GetCustomerWithOffersDataFromServer(string tagId)
        {
            return WithSession(session => Send<GetCustomerWithOffersResponse>("GetCustomerWithOffersByTag", null, tagId, session));
        }

        public void RedeemOffers(RedeemOffersParameters parameters)
        {
            var offerIds = parameters.OffersId ?? parameters.RedeemOffersInfo.Select(offer => offer.OfferId).ToArray();
            WithSession(session => Send<object>("RedeemOffers", new RedeemOffersArguments
            {
                SessionId = session,
                UserId = parameters.CustomerId,
                OfferIds = offerIds,
                Overriden = parameters.Overriden,
                StoreId = parameters.StoreId
            }));
        }

        private T WithSession<T>(Func<string, T> call)
        {
            try
            {
                return call(_sessionId ?? (_sessionId = Login()));
            }
            catch (OffersInvalidSessionIdException)
            {
                return call(_sessionId = Login());
            }
        }

        private string Login()
        {
            var response = Send<LoginResponse>("Login", new LoginArguments { UserEmail = _userName, UserPassword = _userPassword });
            return response.SessionId;
        }

        /// <summary>
        /// Sends one IOffersService operation: the route is its UriTemplate bound (in order) to the values, and the
        /// body, if any, its argument as JSON.
        /// </summary>
        private T Send<T>(string operation, object body, params string[] values)
        {
            var method = typeof(IOffersService).GetMethod(operation);
            var webGet = method.GetCustomAttribute<WebGetAttribute>();
            var webInvoke = method.GetCustomAttribute<WebInvokeAttribute>();
            var template = new UriTemplate(webGet != null ? webGet.UriTemplate : webInvoke.UriTemplate);
            var baseAddress = new Uri(_offersEndPoint.AbsoluteUri.TrimEnd('/') + "/");
            var request = (HttpWebRequest)WebRequest.Create(template.BindByPosition(baseAddress, values));
            request.Method = webGet != null ? "GET" : webInvoke.Method ?? "POST";
            request.Timeout = (int)_timeout.TotalMilliseconds;

            var json = body == null ? null : JsonConvert.SerializeObject(body);
            if (TraceHelper.Trace.IsEnabled)
            {
                TraceHelper.Trace.Write("Sending offers server request {0} {1}\n{2}".Fmt(request.Method, request.RequestUri, json));
            }

            if (json != null)
            {
                var data = Encoding.UTF8.GetBytes(json);
                request.ContentType = "application/json; charset=utf-8";
                request.ContentLength = data.Length;
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            else if (request.Method != "GET")
            {
                request.ContentLength = 0;
            }

            string responseJson;
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    responseJson = Read(response);
                }
            }
            catch (WebException e)
            {
                var response = e.Response as HttpWebResponse;
                if (response == null)
                {
                    throw new MultichannelOffersServerException("Could not reach the offers server at {0}.".Fmt(_offersEndPoint), e);
                }
                throw ToException(operation, Read(response), e);
            }

            if (TraceHelper.Trace.IsEnabled)
            {
                TraceHelper.Trace.Write("Offers server response to {0}\n{1}".Fmt(operation, responseJson));
            }

            return string.IsNullOrWhiteSpace(responseJson) ? default(T) : JsonConvert.DeserializeObject<T>(responseJson);
        }

        private string Read(HttpWebResponse response)
        {
            if (response.ContentLength > _maxPayloadSize)
            {
                throw new MultichannelOffersServerException("The offers server answered {0} bytes, more than the {1} allowed.".Fmt(response.ContentLength, _maxPayloadSize));
            }
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        private static Exception ToException(string operation, string faultJson, Exception inner)
        {
            ErrorCode? errorCode = null;
            try
            {
                var token = JObject.Parse(faultJson)["ErrorCode"];
                if (token != null) errorCode = token.ToObject<ErrorCode>();
            }
            catch (JsonException)
            {
            }

            var message = "The offers server refused {0}: {1}".Fmt(operation, errorCode.HasValue ? errorCode.ToString() : faultJson);
            switch (errorCode)
            {
                case ErrorCode.InvalidSessionId: return new OffersInvalidSessionIdException(message, inner);
                case ErrorCode.AccessDenied: return new OffersAccessDeniedException(message, inner);
                case ErrorCode.InvalidTagId: return new OffersInvalidTagIdException(message, inner);
                case ErrorCode.OfferAlreadyRedeemed: return new OffersAlreadyRedeemedException(message, inner);
                case ErrorCode.InvalidLoyaltyCard: return new OffersInvalidLoyaltyCardException(message, inner);
                case ErrorCode.InactiveLoyaltyCard: return new OffersInactiveLoyaltyCardException(message, inner);
                case ErrorCode.InvalidReward: return new OffersInvalidRewardException(message, inner);
                default: return new MultichannelOffersServerException(message, inner);
            }
        }
    }
}
