/*
 * Holds the order part of a production command: key, optional state, major and minor strings, a
 * CustomData bag and a list of command items. The constructor creates the bag and the list, and
 * both setters are private, so both are filled in place.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using ZaldeVio.Framework;

    [Serializable]
    [DataContract]
    public class ProductionCommandOrder
    {
        public ProductionCommandOrder()
        {
            CustomData = new CustomData();
            Items = new List<ProductionCommandItem>();
        }

        [DataMember]
        public CustomData CustomData { get; private set; }

        [DataMember]
        public string OrderKey { get; set; }

        /// <summary>
        /// Nullable, so a missing state stays distinct from zero.
        /// </summary>
        [DataMember]
        public long? OrderState { get; set; }

        [DataMember]
        public string Major { get; set; }

        [DataMember]
        public string Minor { get; set; }

        [DataMember]
        public List<ProductionCommandItem> Items { get; private set; }
    }
}
