/*
 * Represents an order sent to production: key, area, id, status, sale type, a CustomData bag and a
 * list of ProductionItem trees. The constructor creates the list and the bag, the list setter
 * ignores null, and Clone builds a separate copy whose items are cloned recursively.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using ZaldeVio.Framework;

    [Serializable]
    [DataContract]
    public class ProductionOrder
    {
        private IList<ProductionItem> _productionItems;

        public ProductionOrder()
        {
            ProductionItems = new List<ProductionItem>();
            CustomData = new CustomData();
        }

        [DataMember]
        public string OrderKey { get; set; }

        [DataMember]
        public string RestaurantArea { get; set; }

        [DataMember]
        public string OrderId { get; set; }

        [DataMember]
        public ProductionOrderStatus Status { get; set; }

        [DataMember]
        public IList<ProductionItem> ProductionItems
        { 
            get
            {
                return _productionItems;
            }
            // Null is dropped, so ProductionItems stays non-null after construction. A supplied
            // list is kept by reference, not copied.
            set
            {
                if (value != null)
                {
                    _productionItems = value;
                }
            }
        }

        [DataMember]
        public CustomData CustomData { get; private set; }

        [DataMember]
        public SaleType SaleType { get; set; }

        /// <summary>
        /// Copies the scalar fields first. It then clones each item, and through
        /// ProductionItem.Clone each item's children, into the new order's own list. Finally it
        /// copies CustomData entries one by one into the new bag, so changes to the keys of either
        /// order don't reach the other.
        /// </summary>
        public ProductionOrder Clone()
        {
            ProductionOrder mNewOrder = new ProductionOrder();
            mNewOrder.OrderId = OrderId;
            mNewOrder.OrderKey = OrderKey;
            mNewOrder.RestaurantArea = RestaurantArea;
            mNewOrder.Status = Status;
            mNewOrder.SaleType = SaleType;
            foreach (var mItem in ProductionItems)
            {
                mNewOrder.ProductionItems.Add(mItem.Clone());
            }

            foreach (var mPair in CustomData)
            {
                mNewOrder.CustomData[mPair.Key] = mPair.Value;
            }

            return mNewOrder;
        }
    }
}
