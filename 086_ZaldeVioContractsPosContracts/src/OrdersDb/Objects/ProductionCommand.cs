/*
 * Bundles a production order, a command order and a header with two free-form CustomData bags. The
 * constructor creates both bags, so they are not null after construction. Their setters are
 * private, so callers add entries rather than replace the bags.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;
    using ZaldeVio.Framework;

    [Serializable]
    [DataContract]
    public class ProductionCommand
    {
        public ProductionCommand()
        {
            CustomData = new CustomData();
            Parameters = new CustomData();
        }

        [DataMember]
        public CustomData CustomData { get; private set; }

        [DataMember]
        public ProductionOrder ProductionOrder { get; set; }

        [DataMember]
        public ProductionCommandOrder Order { get; set; }

        [DataMember]
        public ProductionCommandHeader Header { get; set; }

        [DataMember]
        public CustomData Parameters { get; private set; }
    }
}
