using System;

using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Messages
{
    /// <summary>Signalize that the product outage related data has been modified and must be refreshed.</summary>
    [Serializable]
    public class ProductOutageModifiedMessage : MessageBase
    {
        /// <summary>Default topic for this message type.</summary>
        public static readonly string DefaultTopic = "ProductOutageModified";

        #region Constructor
        /// <summary>Initializes a new instance of the <see cref="ProductOutageModifiedMessage" /> class.</summary>
        public ProductOutageModifiedMessage()
            : base(DefaultTopic)
        {
        }
        #endregion
    }
}
