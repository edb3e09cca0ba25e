using System;

using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Messages
{
    /// <summary>Request an order as delivered to a given area.</summary>
    [Serializable]
    public class DeliverOrderMessage : MessageBase
    {
        /// <summary>Orderkey of the order that must be delivered.</summary>
        public string OrderKey { get; set; }

        /// <summary>Restaurant area to deliver the order.</summary>
        public string RestaurantArea { get; set; }

        /// <summary>Initializes a new instance of the <see cref="DeliverOrderMessage" /> class.</summary>
        /// <param name="orderKey">The order number.</param>
        /// <param name="restaurantArea">The restaurant area where the order must be delivered.</param>
        public DeliverOrderMessage(string orderKey, string restaurantArea)
            : base("DeliverOrder")
        {
            // Both values are stored as given, with no validation. The topic is always
            // "DeliverOrder".
            OrderKey = orderKey;
            RestaurantArea = restaurantArea;
        }
    }
}
