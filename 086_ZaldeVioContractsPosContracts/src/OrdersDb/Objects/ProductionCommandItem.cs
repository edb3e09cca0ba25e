/*
 * Describes one item in a production command by code and quantity. Sub-items nest in Items, which
 * the constructor creates empty and callers fill in place because its setter is private.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ProductionCommandItem
    {
        public ProductionCommandItem()
        {
            Items = new List<ProductionCommandItem>();
        }

        [DataMember]
        public long Code { get; set; }

        [DataMember]
        public long Quantity { get; set; }

        [DataMember]
        public List<ProductionCommandItem> Items { get; private set; }
    }
}
