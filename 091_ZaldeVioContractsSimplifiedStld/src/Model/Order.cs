/*
 * Models the order view. Order, a Data subclass, carries order identity, channel fields and
 * monetary totals. It also carries lists of discounts, promotions, digital offers, rewards and
 * suggested items, each typed by a small class defined here. None of these classes creates a list
 * or computes a total, so the lists stay null and the amounts stay zero until a producer fills
 * them.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.SimplifiedStld.Model
{
    public class OrderDiscounts
    {
        public int DiscountId;
        public string DiscountDescription;
        public decimal DiscountAmount;
    }

    public class Promotions
    {
        public int PromotionID;
        public int Quantity;
        public string PromotionName;
        public decimal PromotionAmount;
    }

    public class DigitalOffers
    {
        public int DigitalOfferID;
        public int CustomerId;
        public string DigitalOfferName;
        public int Quantity;
        public decimal DigitalOffersAmount;
        public int PromotionID;
        public string PromotionName;
    }

    public class Rewards
    {
        public int RewardId;
        public string RewardName;
        public int Quantity;
        public decimal RewardAmount;
        public int PromotionId;
        public string PromotionName;
    }

    public class SuggestedItems
    {
        public int ProductId;
        public bool AcceptedIndicator;
        public int PromotionID;
    }

    /// <summary>
    /// Order is the per-order view record; the response's Orders class is a separate summary type.
    /// </summary>
    public class Order : Data
    {
        public string OrderKey;
        public string OrderTimeStamp;
        public string TransactionType;
        public string VoidedRecordId;
        public string DayPart;
        public List<OrderDiscounts> OrderDiscounts;
        /// <summary>
        /// TotalOrderDiscounts and TotalGlobalDiscounts are stored values; nothing here keeps them
        /// equal to the sum of OrderDiscounts.
        /// </summary>
        public decimal TotalOrderDiscounts;
        public decimal TotalGlobalDiscounts;
        public List<Promotions> Promotions;
        public List<DigitalOffers> DigitalOffers;
        public List<Rewards> Rewards;
        public bool RegularPromoIndicator;
        /// <summary>
        /// CustomerId is a string here while DigitalOffers.CustomerId is an int, so moving a value
        /// between them needs a conversion.
        /// </summary>
        public string CustomerId;
        public string LoyaltyCardId;
        public int LoyaltyCardType;
        public string OrderSalesChannel;
        public string POD;
        public string REMPOD;
        public string OrderTakerNodeId;
        public string SaleType;
        public decimal TotalSaleAmountBeforeTax;
        public decimal TaxAmount;
        public decimal OrderTotalAmount;
        public decimal NonProductSaleAmount;
        public decimal NonProductTaxAmount;
        public List<SuggestedItems> SuggestedItems;
        public string ForeignOrderCustomerId;
        public string ForeignOrderId;
        public string DeliveryChannel;
        public string TableServiceMode;
        public string TableServiceId;
        public string TableServiceRedirected;
     }
}
