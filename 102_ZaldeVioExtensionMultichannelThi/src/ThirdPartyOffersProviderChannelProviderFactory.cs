/*
 * Exported through MEF as a channel provider factory under the contract name
 * "ThirdPartyOffersProvider". The trace, logger and system properties are imported into
 * properties, and CreateNew hands the first two, plus a debug flag, to a new provider on each
 * call. The debug flag is read from system properties on first use and cached for the factory's
 * lifetime.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Tracing;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider
{
    [Export(typeof(IChannelProviderFactory))]
    public class ThirdPartyOffersProviderChannelProviderFactory : IChannelProviderFactory
    {
        #region Variables

        private const string ThirdPartyOffersProviderContractName = "ThirdPartyOffersProvider";
        private readonly Lazy<Boolean> _lazyDebug;

        #endregion

        #region Constructors

        public ThirdPartyOffersProviderChannelProviderFactory()
        {
            // Deferred because imported properties are filled in only after construction, so
            // SystemProperties is still unset inside the constructor.
            _lazyDebug = new Lazy<bool>(GetDebugFromSystemProperties);
        }

        #endregion

        #region IChannelProviderFactory Members

        public string ContractName { get { return ThirdPartyOffersProviderContractName; } }

        [Import]
        public ITrace Trace { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        private bool IsDebug { get { return _lazyDebug.Value; } }

        /// <summary>
        /// Returns a new provider on every call. The caller must still call Initialize on it before
        /// making requests.
        /// </summary>
        public IChannelProvider CreateNew()
        {
            return new ThirdPartyOffersProviderChannelProvider
            {
                Trace = Trace,
                Logger = Logger,
                IsDebug = IsDebug
            };
        }

        #endregion

        #region Methods

        private bool GetDebugFromSystemProperties()
        {
            // Falls back to false when no debug system property is set.
            return SystemProperties.Get(DefaultSystemProperties.Debug, false);
        }

        #endregion
    }
}
