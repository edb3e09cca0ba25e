/*
 * Keeps NP6 messaging running with the current store-wide messaging settings. Each
 * InitializeIfNeeded call rebuilds a MessagingConfiguration from the plugin's
 * "Store.wide"/"Messaging" parameters and swaps it in as the applied configuration. It then
 * compares the new configuration with the previous one by value. Only on a change does it close
 * the controller, if it was initialized before, and initialize it again with the new values.
 * Repeated calls with unchanged settings therefore do nothing but re-read the parameters.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Np6Messaging;

#endregion

namespace ZaldeVio.Plugin.Np6Integrator.Messaging
{
    [Export(typeof (IMessagingInitializer))]
    internal class MessagingInitializer : IMessagingInitializer
    {
        #region Constants

        private const string InitializingMessagingMessage =
            "Initializing NP6 Messaging using the following messaging configuration: {0}";

        #endregion

        #region Members

        /// <summary>
        /// The last configuration handed to the controller; it is null until the first
        /// InitializeIfNeeded call and is replaced atomically with Interlocked.Exchange.
        /// </summary>
        private MessagingConfiguration _configurationBeingUsed;

        #endregion

        #region Constructor

        /// <summary>
        /// Gives a usable logger before the MEF import supplies one.
        /// </summary>
        public MessagingInitializer()
        {
            Logger = EmptyLogger.Instance;
        }

        #endregion

        #region Properties

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public INp6IntegratorPlugin Np6IntegratorPlugin { get; set; }

        [Import]
        public INp6MessagingController Np6MessagingController { get; set; }

        /// <summary>
        /// Built fresh on every read, so each access queries the plugin for all five parameters
        /// again.
        /// </summary>
        private MessagingConfiguration CurrentConfiguration
        {
            get
            {
                // Missing or unparsable integers fall back to the defaults shown, e.g. an empty
                // "multicastPort" yields 7777 and an empty "ZaldeVioServerPort" yields 0.
                return new MessagingConfiguration
                {
                    MulticastTtl = GetConfigurationParameter("multicastTTL", 1),
                    MulticastPort = GetConfigurationParameter("multicastPort", 7777),
                    ServerPort = GetConfigurationParameter("ZaldeVioServerPort", 0),
                    MulticastIp = GetConfigurationParameter("multicastIp"),
                    NetworkAdaptorBaseIp = GetConfigurationParameter("networkAdaptorBaseIp")
                };
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true when the controller was (re)initialized and false when settings are
        /// unchanged. On the first call the exchange returns null, Equals(null) is false, no Close
        /// happens and Initialize runs. The new configuration is stored before the comparison, so
        /// it stays stored even if Initialize throws, and a repeat call with the same settings then
        /// returns false.
        /// </summary>
        public bool InitializeIfNeeded()
        {
            var newConfiguration = CurrentConfiguration;

            var appliedConfiguration = Interlocked.Exchange(ref _configurationBeingUsed, newConfiguration);

            // Addresses are compared ignoring case and the three numbers exactly, through
            // MessagingConfiguration.Equals.
            if (newConfiguration.Equals(appliedConfiguration))
            {
                return false;
            }

            if (appliedConfiguration != null)
            {
                Np6MessagingController.Close();
            }

            Initialize(newConfiguration);

            return true;
        }

        /// <summary>
        /// Returns the trimmed value, or null when the plugin returns null; null is passed to the
        /// plugin as the fallback.
        /// </summary>
        private string GetConfigurationParameter(string parameterName)
        {
            return Np6IntegratorPlugin.GetConfigurationParam("Store.wide", "Messaging", parameterName, null)?.Trim();
        }

        /// <summary>
        /// Example: "abc" for multicastTTL fails TryParse and yields 1; " 5 " is trimmed to "5" and
        /// yields 5.
        /// </summary>
        private int GetConfigurationParameter(string parameterName, int @default)
        {
            var parameterValue = GetConfigurationParameter(parameterName);
            int parsedValue;

            return !string.IsNullOrWhiteSpace(parameterValue) && int.TryParse(parameterValue, out parsedValue)
                ? parsedValue
                : @default;
        }

        /// <summary>
        /// The configuration is logged through its ToString before the controller is initialized.
        /// </summary>
        private void Initialize(MessagingConfiguration configuration)
        {
            Logger.WriteDebug(InitializingMessagingMessage.Fmt(configuration));

            Np6MessagingController.Initialize(
                configuration.NetworkAdaptorBaseIp,
                configuration.MulticastIp,
                configuration.MulticastPort,
                configuration.MulticastTtl,
                1,
                configuration.ServerPort);
        }

        #endregion

        #region Classes Hidden Within Class

        /// <summary>
        /// Value object for one set of messaging settings; equality and hashing both ignore case in
        /// the two address strings, so equal objects hash alike.
        /// </summary>
        private sealed class MessagingConfiguration
        {
            #region Constants

            private const StringComparison Comparison = StringComparison.InvariantCultureIgnoreCase;

            [SuppressMessage("ReSharper", "MemberCanBePrivate.Local")]
            public string MulticastIp { get; set; }

            [SuppressMessage("ReSharper", "MemberCanBePrivate.Local")]
            public int MulticastPort { get; set; }

            [SuppressMessage("ReSharper", "MemberCanBePrivate.Local")]
            public int MulticastTtl { get; set; }

            [SuppressMessage("ReSharper", "MemberCanBePrivate.Local")]
            public int ServerPort { get; set; }

            [SuppressMessage("ReSharper", "MemberCanBePrivate.Local")]
            public string NetworkAdaptorBaseIp { get; set; }

            #endregion

            #region Methods

            public override string ToString()
            {
                return String.Format("MulticastIp: {0}, MulticastPort: {1}, MulticastTtl: {2}, ServerPort: {3}, NetworkAdaptorBaseIp: {4}", MulticastIp, MulticastPort, MulticastTtl, ServerPort, NetworkAdaptorBaseIp);
            }

            public override bool Equals(object obj)
            {
                // Null and other types are never equal; otherwise the field-by-field comparison
                // below decides.
                return obj != null && (ReferenceEquals(this, obj) || (obj is MessagingConfiguration && Equals((MessagingConfiguration) obj)));
            }

            [ExcludeFromCodeCoverage]
            public override int GetHashCode()
            {
                // unchecked lets the multiply-and-xor steps wrap on overflow instead of throwing
                // in checked builds; null strings contribute 0.
                unchecked
                {
                    var hashCode = (MulticastIp != null ? Comparer.GetHashCode(MulticastIp) : 0);
                    hashCode = (hashCode*397) ^ MulticastPort;
                    hashCode = (hashCode*397) ^ MulticastTtl;
                    hashCode = (hashCode*397) ^ ServerPort;
                    hashCode = (hashCode*397) ^ (NetworkAdaptorBaseIp != null ? Comparer.GetHashCode(NetworkAdaptorBaseIp) : 0);
                    return hashCode;
                }
            }

            #endregion

            #region Methods Hidden Within Class

            /// <summary>
            /// Compares the same five fields that GetHashCode uses, with the same case-insensitive
            /// rule for strings.
            /// </summary>
            private bool Equals(MessagingConfiguration other)
            {
                return string.Equals(MulticastIp, other.MulticastIp, Comparison)
                       && MulticastPort == other.MulticastPort
                       && MulticastTtl == other.MulticastTtl
                       && ServerPort == other.ServerPort
                       && string.Equals(NetworkAdaptorBaseIp, other.NetworkAdaptorBaseIp, Comparison);
            }

            #endregion

            #region Variables

            /// <summary>
            /// Applies the same case rule as Comparison, so hashes agree with Equals.
            /// </summary>
            private static readonly StringComparer Comparer = StringComparer.InvariantCultureIgnoreCase;

            #endregion
        }
        #endregion
    }
}
