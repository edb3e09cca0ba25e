using System;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.ProductsDb.Lanrarel;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Messages
{
    [Serializable]
    public class ProductionCommandMesssage : MessageBase
    {
        /// <summary>
        /// The constant matches the topic string passed to the base constructor.
        /// </summary>
        public const string DefaultTopic = "ProductionCommandMessage";

        public CustomData CustomData { get; private set; }
        /// <summary>
        /// LanrarelAlert and Command are public fields left at their defaults until the publisher sets
        /// them.
        /// </summary>
        public LanrarelAlert LanrarelAlert;
        public ProductionCommand Command;
        public ProductionCommandMesssage() : base("ProductionCommandMessage")
        {
            CustomData = new CustomData();
        }
    }
}
