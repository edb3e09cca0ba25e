/*
 * Represents one product in a production order as a tree. Each item has a code, name, level,
 * quantity, route flag, a CustomData bag and child items. The setters for ProductCode and Children
 * drop invalid values without error, and Clone copies the whole tree.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using ZaldeVio.Framework;

    [Serializable]
    [DataContract]
    public class ProductionItem
    {
        private long _productCode;

        private IList<ProductionItem> _children;

        public ProductionItem()
        {
            Children = new List<ProductionItem>();
            CustomData = new CustomData();
        }

        [DataMember]
        public long ProductCode
        {
            get
            {
                return _productCode;
            }
            set
            {
                // Zero and negative codes are ignored. A new item keeps 0, and setting -5 later
                // leaves the last positive code in place.
                if (value > 0)
                {
                    _productCode = value;
                }
            }
        }

        [DataMember]
        public string LongName { get; set; }

        [DataMember]
        public int Level { get; set; }

        [DataMember]
        public int Quantity { get; set; }

        [DataMember]
        public IList<ProductionItem> Children 
        { 
            get
            {
                return _children;
            }
            set
            {
                // Null is ignored, so Children is not null once the constructor has run. A
                // non-null list is stored by reference, not copied.
                if (value != null)
                {
                    _children = value;
                }
            }
        }

        [DataMember]
        public CustomData CustomData { get; private set; }

        [DataMember]
        public bool Route { get; set; }

        /// <summary>
        /// Builds a deep copy in three steps. Scalars are set in the initializer; ProductCode
        /// passes through its setter, so a 0 stays 0. CustomData entries are copied one by one into
        /// the new bag. Each child is cloned recursively into the new item's own list.
        /// </summary>
        public ProductionItem Clone()
        {
            ProductionItem mNewItem = new ProductionItem
                                            {
                                                ProductCode = ProductCode, 
                                                LongName = LongName, 
                                                Level = Level, 
                                                Quantity = Quantity, 
                                                Route = Route
                                            };
            // Copies entries, not the bag, so adding or removing keys on either item later does
            // not affect the other; each value itself is assigned as-is.
            foreach (var mPair in CustomData)
            {
                mNewItem.CustomData[mPair.Key] = mPair.Value;
            }

            foreach (var mChild in Children)
            {
                mNewItem.Children.Add(mChild.Clone());
            }

            return mNewItem;
        }
    }
}
