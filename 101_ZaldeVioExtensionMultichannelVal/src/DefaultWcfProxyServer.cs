/*
 * Gives the point-of-sale side one object for all customer lookups against the remote server.
 * Customer info and favorites go through a WCF channel factory. Offer lookups, mobile-code and
 * random-code lookups and offer redemption are handed to an offers proxy. Each customer call runs
 * a server fetch and then a static mapper that turns the raw result into a contract object. Both a
 * failed server call and a result code other than 1 therefore surface as
 * MultichannelValleroServerException. The first constructor builds everything from endpoints and a
 * binding; the second takes a ready offers proxy.
 */
using System;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Contracts.PosContracts.Offers;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Extension.Multichannel.Vallero;
using System.ServiceModel;



namespace ZaldeVio.Extension.Multichannel.Vallero
{
    /// <summary>
    /// Default Wcf Proxy class,Which abstracts Wcf proxy client calls to Multichannel valleRo Wcf service.
    /// </summary>
    public class DefaultWcfProxyServer : IWcfProxyServer
    {
        /// <summary>
        /// Both helpers are given the same factory, so if a customer info call aborts a faulted
        /// factory, later favorites calls use that same aborted factory.
        /// </summary>
        private readonly CustomerInfoData _customerDataInfo;       
        private readonly CustomerFavoritesData _customerFavoritesData;
        private readonly IOffersProxy _offersProxy;
        private readonly string _customerInfoLayout;

        public DefaultWcfProxyServer(Uri endPoint, BasicHttpBinding binding, string userName, string userPassword,
            Uri offersEndPoint, TimeSpan serverCommunicationTimeout, int maxPayloadSize, string customerInfoLayout)
        {
            LoggerHelper.Log.WriteDebug("Creating Channel factory for {0} endpoint with {1} binding.".Fmt(endPoint.AbsoluteUri, binding.GetType().Name));
            if (endPoint.Scheme != Uri.UriSchemeHttp && endPoint.Scheme != Uri.UriSchemeHttps)
            {
                throw new InvalidParameterValueException("End point should be HTTP. Verify system config params.");
            }

            var factory = new ChannelFactory<ICustomerServiceChannel>(binding, endPoint.AbsoluteUri);
            _customerDataInfo = new CustomerInfoData(factory);
            _customerFavoritesData = new CustomerFavoritesData(factory);
            _offersProxy = new OffersProxy(userName, userPassword, offersEndPoint, serverCommunicationTimeout, maxPayloadSize);
            _customerInfoLayout = customerInfoLayout;
        }

        /// <summary>
        /// Sets only the offers proxy and the layout; the customer info and favorites helpers stay
        /// null, so this instance has no channel factory behind GetCustomerData or GetFavorites.
        /// </summary>
        public DefaultWcfProxyServer(IOffersProxy offersProxy, string customerInfoLayout)
        {
            _offersProxy = offersProxy;
            _customerInfoLayout = customerInfoLayout;
        }

       
        /// <summary>
        /// Returns user information against user name   .
        /// </summary>
        /// <param name="marketId">Market id.</param>
        /// <param name="application">Application name.</param>
        /// <param name="languageName">Language name.</param>
        /// <param name="userName">User name.</param>
        /// <returns>User information <see cref="CustomerInfo"/>.</returns>
        public CustomerInfo GetCustomerData(string marketId, string application, string languageName, string userName)
        {
            return CustomerInfoData.MapCustomerInfo(_customerDataInfo.GetCustomerInfoFromServer(marketId, application, languageName, userName));
        }


        /// <summary>
        /// Returns user favorite items against user name.
        /// </summary>
        /// <returns>User information <see cref="CustomerFavorites"/>.</returns>
        public CustomerFavorites GetFavorites(string marketId, string application, string userName)
        {
            return CustomerFavoritesData.MapCustomerFavorites(_customerFavoritesData.GetFavoritesFromServer(marketId, application, userName));
        }

        /// <summary>
        /// Returns customer offers data.
        /// </summary>
        /// <param name="tagId">Logged in user tag Id.</param>
        /// <returns>User offers information <see cref="CustomerData"/>.</returns>
        public CustomerData GetCustomerOffersData(string tagId)
        {
            // Passes null as the layout, whereas the two Retrieve methods below pass the
            // configured layout.
            return Utils.MapCustomerOffersData(_offersProxy.GetCustomerOffersDataFromServer(tagId), null);
        }

        /// <summary>
        /// Virtual, like the method below, so a subclass can replace how a customer is looked up by
        /// code.
        /// </summary>
        public virtual CustomerData RetrieveCustomerByMobileCode(string code)
        {
            return Utils.MapCustomerOffersData(_offersProxy.RetrieveCustomerByMobileCode(code), _customerInfoLayout);
        }

        public virtual CustomerData RetrieveCustomerByValleroRandomCode(int storeId, string code)
        {
            return Utils.MapCustomerOffersData(_offersProxy.RetrieveCustomerByValleroRandomCode(storeId, code), _customerInfoLayout);
        }

        public CustomerDataWithOffers GetCustomerWithOffersData(string tagId)
        {
            var offersData = _offersProxy.GetCustomerWithOffersDataFromServer(tagId);
            return Utils.MapCustomerOffersData(offersData);
        }

        public void RedeemOffers(RedeemOffersParameters parameters)
        {
            _offersProxy.RedeemOffers(parameters);
        }

        /// <summary>
        /// Sets BasicHttpSecurityMode.None, so no transport or message security is configured; this
        /// matches the plain http endpoints the constructor accepts.
        /// </summary>
        public static BasicHttpBinding DefaultHttpBinding()
        {
            return new BasicHttpBinding(BasicHttpSecurityMode.None);
        }
    }
}
