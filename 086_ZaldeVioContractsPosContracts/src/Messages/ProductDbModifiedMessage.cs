using System;

using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Messages
{
    /// <summary>Signalize that the product database has been modified and configuration has to be reloaded.</summary>
    [Serializable]
    public class ProductDbModifiedMessage : MessageBase
    {
        /// <summary>Database version descriptor.</summary>
        public int DbVersion { get; set; }

        /// <summary>Configuration version descriptor.</summary>
        public string ConfigurationVersion { get; set; }

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="ProductDbModifiedMessage" /> class.</summary>
        /// <param name="dbVersion">Database version descriptor.</param>
        /// <param name="configurationVersion">Configuration version descriptor.</param>
        public ProductDbModifiedMessage(int dbVersion, string configurationVersion = "")
            : base(DefaultTopic)
        {
            // ConfigurationVersion defaults to an empty string when the caller omits it.
            DbVersion = dbVersion;
            ConfigurationVersion = configurationVersion;
        }
        #endregion

        /// <summary>Default topic for this message type.</summary>
        public static readonly string DefaultTopic = "ProductDbModified";
    }
}
