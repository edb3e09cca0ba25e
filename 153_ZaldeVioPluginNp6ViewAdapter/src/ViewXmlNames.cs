/*
 * Holds the element and attribute names of the NP6 view XML as XName values, grouped by the node
 * they belong to: the View root, offers, item views, tender items, applied promotions, custom
 * info, promotions and customer. Each XName comes from the implicit string conversion, so it has
 * no namespace and matches only the exact case-sensitive local name. Because XName instances are
 * atomized, fields built from the same string compare equal.
 */
using System.Xml.Linq;
namespace ZaldeVio.Plugin.Np6ViewAdapter
{
    internal static class ViewXmlNames
    {
        /// <summary>
        /// Names on the View root node: order key, amounts, status, business day, date and time,
        /// type, pod and day-part data. "BDTotalAmount" and "BDTotalTax" start with capitals,
        /// unlike the others, and the exact case must match the incoming XML.
        /// </summary>
        internal static readonly XName ViewElement = "View";
        internal static readonly XName ViewOrderKeyAttribute = "orderKey";
        internal static readonly XName ViewTotalAmountAttribute = "totalAmount";
        internal static readonly XName ViewGrossAmountAttribute = "grossAmount";
        internal static readonly XName ViewSaleStatusAttribute = "saleStatus";
        internal static readonly XName ViewBusinessDayAttribute = "businessDay";
        internal static readonly XName ViewTenderPosAttribute = "tenderPOS";
        internal static readonly XName ViewSaleDateAttribute = "saleDate";
        internal static readonly XName ViewSaleTimeAttribute = "saleTime";
        internal static readonly XName ViewBeforeDiscountTotalAmountAttribute = "BDTotalAmount";
        internal static readonly XName ViewTotalTaxAttribute = "totalTax";
        internal static readonly XName ViewBeforeDiscountTotalTaxAttribute = "BDTotalTax";
        internal static readonly XName ViewTypeAttribute = "type";
        internal static readonly XName ViewRemPodAttribute = "remPod";
        internal static readonly XName ViewOrderDayPartAttribute = "orderDayPart";    
        internal static readonly XName ViewTransactionKindAttribute = "transactionKind";    
        internal static readonly XName ViewPodTypeAttribute = "pod";

        /// <summary>
        /// Offer names. "promotionId" also appears in the PromotionApplied group, and "offerId" and
        /// "reward" are repeated there too; the equal strings produce equal XName values.
        /// </summary>
        internal static readonly XName OffersElement = "Offers";
        internal static readonly XName OffersOfferId = "offerId";
        internal static readonly XName OffersOverride = "override";
        internal static readonly XName OffersApplied = "applied";
        internal static readonly XName OffersPromotionId = "promotionId";
        internal static readonly XName OffersReward = "reward";

        /// <summary>
        /// Names inside an ItemView node. Several carry an Element suffix, but the suffix alone
        /// does not say whether the XML uses elements or attributes. The component quantity names
        /// end in "Qtd" and must be written exactly that way.
        /// </summary>
        internal static readonly XName ItemViewElement = "ItemView";
        internal static readonly XName ItemViewProductCodeElement = "productCode";
        internal static readonly XName ItemViewQuantityElement = "quantity";
        internal static readonly XName ItemViewLevelElement = "level";
        internal static readonly XName ItemViewLongNameElement = "longName";
        internal static readonly XName ItemViewUnitPriceElement = "unitPrice";
        internal static readonly XName ItemViewNetUnitPriceElement = "netUnitPrice";
        internal static readonly XName ItemViewTaxUnitAmountElement = "unitTax";
        internal static readonly XName ItemViewTotalPriceElement = "totalPrice";
        internal static readonly XName ItemViewQuantityPromoElement = "quantityPromo";
        internal static readonly XName ItemViewProductType = "productType";
        internal static readonly XName ItemViewIsGrillLine = "isGrillLine";
        internal static readonly XName ItemViewGrilledQuantity = "grilledQuantity";
        internal static readonly XName ItemViewProductAction = "prodAction";
        internal static readonly XName ItemViewSpecialModifiers = "specialModifiers";
        internal static readonly XName ItemViewItemCode = "itemCode";
        internal static readonly XName ItemViewSolvedChoice = "solvedChoice";
        internal static readonly XName ItemViewComponentMinQtd = "componentMinQtd";
        internal static readonly XName ItemViewComponentMaxQtd = "componentMaxQtd";
        internal static readonly XName ItemViewComponentDefaultQtd = "componentDefaultQtd";

        /// <summary>
        /// Names for tender entries: description, code, value, fiscal index, cashless transaction
        /// id and kind.
        /// </summary>
        internal static readonly XName ItemTenderViewElement = "ItemTenderView";
        internal static readonly XName ItemTenderViewDescriptionElement = "description";
        internal static readonly XName ItemTenderViewCodeElement = "code";
        internal static readonly XName ItemTenderViewValueElement = "value";
        internal static readonly XName ItemTenderViewFiscalIndexElement = "fiscalIndex";
        internal static readonly XName ItemTenderViewCashlessTransactionElement = "cashlessTransactionID";
        internal static readonly XName ItemTenderViewKindElement = "kind";

        /// <summary>
        /// Names for an applied promotion on an item. The promotion counter and eligible names sit
        /// here although their fields carry the ItemView prefix. The field named HasPromoCode maps
        /// to "hasPromoChoice", so the string, not the field name, is what gets matched.
        /// </summary>
        internal static readonly XName PromotionAppliedElement = "PromotionApplied";
        internal static readonly XName PromotionAppliedPromotionIdAttribute = "promotionId";
        internal static readonly XName ItemViewPromotionCounterAttribute = "promotionCounter";
        internal static readonly XName ItemViewPromotionEligibleAttribute = "eligible";
        internal static readonly XName PromotionAppliedOriginalPrice = "originalPrice";
        internal static readonly XName PromotionAppliedDiscountAmount = "discountAmount";
        internal static readonly XName PromotionAppliedDiscountType = "discountType";
        internal static readonly XName PromotionAppliedOriginalItemPromoQty = "originalItemPromoQty";
        internal static readonly XName PromotionAppliedOriginalProductCode = "originalProductCode";
        internal static readonly XName PromotionAppliedHasPromoCode = "hasPromoChoice";
        internal static readonly XName PromotionAppliedDiscountLimit = "discountLimit";
        internal static readonly XName PromotionAppliedOfferId = "offerId";
        internal static readonly XName PromotionAppliedReward = "reward";
        internal static readonly XName PromotionAppliedActionsElement = "Actions";

        /// <summary>
        /// CustomInfo holds Info nodes, each a name/value pair read through the two attribute names
        /// below.
        /// </summary>
        internal static readonly XName CustomInfoElement = "CustomInfo";
        internal static readonly XName CustomInfoInfoElement = "Info";
        internal static readonly XName CustomInfoNameAttribute = "name";
        internal static readonly XName CustomInfoValueAttribute = "value";

        /// <summary>
        /// Names for sale-level promotions. "id" here and "id" in the Customer group are the same
        /// XName, so which node it applies to depends on the element it is read from.
        /// </summary>
        internal static readonly XName PromotionsElement = "Promotions";
        internal static readonly XName PromotionElement = "Promotion";
        internal static readonly XName PromotionIdAttribute = "id";
        internal static readonly XName PromotionDiscountAmount = "discountAmount";
        internal static readonly XName PromotionDiscountLimit = "discountLimit";
        internal static readonly XName PromotionDiscountType = "discountType";
        internal static readonly XName PromotionExclusiveAttribute = "exclusive";
        internal static readonly XName PromotionIsSaleDiscount = "isSaleDiscount";
        internal static readonly XName PromotionNameAttribute = "promotionName";

        /// <summary>
        /// Names for the Customer node: its id plus loyalty card id and type.
        /// </summary>
        internal static readonly XName CustomerElement = "Customer";
        internal static readonly XName CustomerIdAttribute = "id";
        internal static readonly XName CustomerLoyaltyCardId = "loyaltyCardId";
        internal static readonly XName CustomerLoyaltyCardType = "loyaltyCardType";        
    }
}
