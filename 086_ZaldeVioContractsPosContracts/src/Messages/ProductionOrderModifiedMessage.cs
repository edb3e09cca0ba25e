/*
 * Pub/sub message that carries a ProductionOrder under a fixed topic. The order is stored as
 * passed, so null is accepted.
 */
using System;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Messages
{
    [Serializable]
    public class ProductionOrderModifiedMessage : MessageBase
    {
        public const string DefaultTopic = "ProductionOrderModified";

        public ProductionOrder ProductionOrder { get; set; }

        /// <summary>
        /// The topic literal equals DefaultTopic, so keep the two in step.
        /// </summary>
        public ProductionOrderModifiedMessage(ProductionOrder productionOrder) : base("ProductionOrderModified")
        {
            ProductionOrder = productionOrder;
        }
    }
}
