/*
 * Models the item view and deep-copies it. Items, a Data subclass, owns a list of OrderItems, and
 * each OrderItems owns Discounts, CustomParameters and a tree of ChildItems. Items.Clone copies
 * its own fields and calls OrderItems.Clone for each entry, which in turn clones every discount,
 * parameter and child. The copy therefore shares no model object or list with the source and can
 * be changed on its own.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.SimplifiedStld.Model
{
    public class Discounts
    {
        public int Id;
        public string Description;
        public decimal Amount;
        public int PromotionId;
        public string PromotionName;
        public decimal PromotionAmount;
        public int DigitalOfferId;
        public string DigitalOfferName;
        public int RewardId;
        public string RewardName;

        /// <summary>
        /// Field-by-field copy; every member is a string or a value type, so no nested object needs
        /// cloning.
        /// </summary>
        public Discounts Clone()
        {
            return new Discounts()
            {
                Id = Id,
                Description = Description,
                Amount = Amount,
                PromotionId = PromotionId,
                PromotionName = PromotionName,
                PromotionAmount = PromotionAmount,
                DigitalOfferId = DigitalOfferId,
                DigitalOfferName = DigitalOfferName,
                RewardId = RewardId,
                RewardName = RewardName
            };
        }
    }

    public class CustomParameters
    {
        public string Name;
        public string Value;

        public CustomParameters Clone()
        {
            return new CustomParameters()
            {
                Name = Name,
                Value = Value
            };
        }
    }

    public class OrderItems
    {
        public int ProductId;
        public string ProductDescription;
        public int QuantitySold;
        public int DeliveryLaterQty;
        public int DeliveryEarlyQty;
        public int Sequence;
        public int Level;
        public decimal SalePrice;
        public decimal ListPrice;
        public bool ValueMealComponentIndicator;
        public bool SecondaryProductIndicator;
        public int PrimaryProductId;
        public string PrimaryProductDescription;
        public List<Discounts> Discounts;
        public bool PromoViaOffersOrPromotionIndicator;
        public bool RegularPromoIndicator;
        public int ParentMenuItemID;
        public bool ItemSelectedForChoiceIndicator;
        public bool ModifiedItem;
        public bool UpchargeIndicator;
        public List<CustomParameters> CustomParameters;
        public List<OrderItems> ChildItems;

        /// <summary>
        /// Creates all three lists because Clone appends to them and iterates them; Clone expects
        /// all three to be non-null.
        /// </summary>
        public OrderItems()
        {
            this.Discounts = new List<Discounts>();
            this.CustomParameters = new List<CustomParameters>();
            this.ChildItems = new List<OrderItems>();
        }

        /// <summary>
        /// Rebuilds the item recursively. Scalars are copied, each Discounts and CustomParameters
        /// entry is cloned, and each child clones its own subtree, keeping source order. Example:
        /// an item with two children, each holding one discount, yields three new OrderItems and
        /// two new Discounts.
        /// </summary>
        public OrderItems Clone()
        {
            // The new instance already has empty lists from the constructor, so entries are
            // appended rather than the lists assigned.
            OrderItems clonedObject = new OrderItems();

            clonedObject.ProductId = ProductId;
            clonedObject.ProductDescription = ProductDescription;
            clonedObject.QuantitySold = QuantitySold;
            clonedObject.DeliveryLaterQty = DeliveryLaterQty;
            clonedObject.DeliveryEarlyQty = DeliveryEarlyQty;
            clonedObject.Sequence = Sequence;
            clonedObject.Level = Level;
            clonedObject.SalePrice = SalePrice;
            clonedObject.ListPrice = ListPrice;
            clonedObject.ValueMealComponentIndicator = ValueMealComponentIndicator;
            clonedObject.SecondaryProductIndicator = SecondaryProductIndicator;
            clonedObject.PrimaryProductId = PrimaryProductId;
            clonedObject.PrimaryProductDescription = PrimaryProductDescription;

            foreach (var item in this.Discounts)
            {
                clonedObject.Discounts.Add(item.Clone());
            }

            clonedObject.PromoViaOffersOrPromotionIndicator = PromoViaOffersOrPromotionIndicator;
            clonedObject.RegularPromoIndicator = RegularPromoIndicator;
            clonedObject.ParentMenuItemID = ParentMenuItemID;
            clonedObject.ItemSelectedForChoiceIndicator = ItemSelectedForChoiceIndicator;
            clonedObject.ModifiedItem = ModifiedItem;
            clonedObject.UpchargeIndicator = UpchargeIndicator;
            
            foreach (var item in this.CustomParameters)
            {
                clonedObject.CustomParameters.Add(item.Clone());
            }

            // Recursion goes as deep as ChildItems are nested.
            foreach (var child in ChildItems)
            {
                clonedObject.ChildItems.Add(child.Clone());
            }

            return clonedObject;
        }
    }

    public class Items : Data
    {
        public string OrderKey;
        public string OrderTimeStamp;
        public string TransactionType;
        public string VoidedRecordId;
        public string CustomerId;
        /// <summary>
        /// Unlike the other members, OrderItems is a property; the constructor fills it with an
        /// empty list so Clone can iterate it.
        /// </summary>
        public List<OrderItems> OrderItems { get; set; }

        public Items()
        {
            OrderItems = new List<OrderItems>();
        }

        /// <summary>
        /// The five strings are copied by reference, which is enough because strings are immutable;
        /// each OrderItems entry is then deep-cloned and appended.
        /// </summary>
        public Items Clone()
        {
            Items clone = new Items();
            clone.OrderKey = OrderKey;
            clone.OrderTimeStamp = OrderTimeStamp;
            clone.TransactionType = TransactionType;
            clone.VoidedRecordId = VoidedRecordId;
            clone.CustomerId = CustomerId;

            foreach (var item in this.OrderItems)
            {
                clone.OrderItems.Add(item.Clone());
            }

            return clone;
        }
    }
}
