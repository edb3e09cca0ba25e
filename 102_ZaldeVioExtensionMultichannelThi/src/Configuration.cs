using System;
using System.Collections.Generic;
using ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider
{
    /// <summary>
    /// Represents a channel configuration.
    /// </summary>
    public class Configuration
    {
        #region Variables

        private const int DefaultStoreId = 0;
        private static readonly string DefaultCountryCode = String.Empty;
        private static readonly string DefaultAuthentication = String.Empty;
        /// <summary>
        /// Fallback when no ServerEndpoint is configured; requests then go to the local machine.
        /// </summary>
        private static readonly Uri DefaultServerEndpoint = new Uri("http://localhost");

        #endregion

        #region Constructors

        /// <summary>
        /// Defaults: store 0, empty country code, localhost endpoint.
        /// </summary>
        public Configuration()
        {
            StoreId = DefaultStoreId;
            CountryCode = DefaultCountryCode;
            ServerEndpoint = DefaultServerEndpoint;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the identifier of the Store.
        /// </summary>
        /// <value>
        /// The identifier of the Store where the query are being executed.
        ///	If not defined the cluster, will use the store 0.
        /// </value>
        public Int32 StoreId { get; private set; }

        /// <summary>
        /// Gets or sets the Country Code.
        /// </summary>
        /// <value>
        /// The Country Code.
        ///	The default value to this parameter is "".
        /// </value>
        public string CountryCode { get; private set; }

        /// <summary>
        /// Gets or sets the Server's endpoint.
        /// </summary>
        /// <value>
        /// The Server's endpoint address.
        /// </value>
        public Uri ServerEndpoint { get; private set; }

        /// <summary>
        /// Gets or sets the authorization.
        /// </summary>
        /// <value>
        /// The authorization.
        ///	The default value to this parameter is String.Empty.
        /// </value>
        public string Authorization { get; set; }

        #endregion

        #region Methods

        public void Reconfigure(IDictionary<string, string> parameters)
        {
            // Every key missing from parameters resets to its default, so a reconfigure does not
            // keep earlier values.
            StoreId = parameters.Get("StoreId", DefaultStoreId);
            CountryCode = parameters.Get("CountryCode", DefaultCountryCode);
            ServerEndpoint = parameters.Get("ServerEndpoint", DefaultServerEndpoint);
            // Unlike the other settings, Authorization is not set by the constructor and stays
            // null until Reconfigure runs.
            Authorization = parameters.Get("Authorization", DefaultAuthentication);
        }

        #endregion
    }
}
