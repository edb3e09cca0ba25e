/*
 * Holds the XML names, as namespace-free XName values, for finding nodes in sale transaction XML.
 * Each field turns a string literal into an XName through the implicit string conversion once,
 * when the class is first used, so callers share these instances instead of building names at
 * every lookup. XName values are atomized, so fields with the same string are the same object and
 * compare equal.
 */
using System.Xml.Linq;

namespace ZaldeVio.Plugin.Np6Integrator
{
    /// <summary>
    /// Internal and static: only code in this assembly reads these names, and the class holds
    /// nothing beyond the readonly fields.
    /// </summary>
    internal static class StldXmlNames
    {
        /// <summary>
        /// None of these names carries a namespace, so they match only unqualified nodes, and
        /// matching is case-sensitive: a node in a default namespace or with other casing is not
        /// found.
        /// </summary>
        internal static readonly XName TrxElement = "TRX_Sale";
        internal static readonly XName OrderElement = "Order";
        internal static readonly XName CustomInfo = "CustomInfo";
        internal static readonly XName ItemElement = "Item";

        internal static readonly XName OrderKey = "key";
        /// <summary>
        /// BusinessDay and SaleDate both resolve to "startSaleDate", so a lookup through either
        /// reads the same node.
        /// </summary>
        internal static readonly XName BusinessDay = "startSaleDate";
        internal static readonly XName SaleDate = "startSaleDate";
        internal static readonly XName SaleTime = "startSaleTime";
        internal static readonly XName TotalAmount = "totalAmount";
        internal static readonly XName TaxTotalAmount = "totalTax";
        internal static readonly XName BeforeDiscountTax = "BDTax";
        internal static readonly XName BeforeDiscountTotalAmount = "BDPrice";
        internal static readonly XName TypeAttribute = "saleType";
        internal static readonly XName TransactionKind = "kind";
        internal static readonly XName OrderSource = "orderSrc";
        /// <summary>
        /// Holds the same string as TransactionKind, "kind", so the two fields are one XName.
        /// </summary>
        internal static readonly XName TransactionKindAttribute = "kind";

        internal static readonly XName OffersElement = "Offers";
        internal static readonly XName RewardsElement = "Rewards";
        internal static readonly XName PromotionsElement = "Promotions";
        internal static readonly XName CustomerElement = "Customer";
        internal static readonly XName TendersElement = "Tenders";
        internal static readonly XName TenderElement = "Tender";

        /// <summary>
        /// Tender names are PascalCase, such as "TenderAmount", while most item names below are
        /// lower camel case, such as "qty". A lookup with the wrong casing finds no node.
        /// </summary>
        internal static readonly XName TenderId = "TenderId";
        internal static readonly XName TenderAmount = "TenderAmount";
        internal static readonly XName TenderName = "TenderName";
        internal static readonly XName TenderFiscalIndex = "FiscalIndex";
        internal static readonly XName TenderKind = "TenderKind";

        /// <summary>
        /// Resolves to "TenderKind", the same XName as TenderKind above, so the two fields can be
        /// swapped without changing any match.
        /// </summary>
        internal static readonly XName ItemTenderViewKindElement = "TenderKind";
        internal static readonly XName StatusAttribute = "status";
        internal static readonly XName ItemProductCode = "code";
        internal static readonly XName ItemQuantity = "qty";
        internal static readonly XName ItemLevel = "level";
        internal static readonly XName ItemDescription = "description";
        internal static readonly XName ItemUnitPrice = "unitPrice";
        internal static readonly XName ItemTotalPrice = "totalPrice";
        internal static readonly XName ItemUnitTax = "unitTax";
        internal static readonly XName ItemQuantityPromoAttribute = "qtyPromo";
        internal static readonly XName ItemProductType = "type";
        internal static readonly XName ItemAction = "action";
        internal static readonly XName ItemGrillQty = "grillQty";
        internal static readonly XName DayPartAttribute = "dayPart";
        internal static readonly XName SolvedChoiceAttribute = "solvedChoice";
        internal static readonly XName TaxChainElement = "TaxChain";
        internal static readonly XName ItemPromotionApplied = "PromotionApplied";

        /// <summary>
        /// The string "promotionId" is shared by this field, OffersPromotionId, RewardsPromotionId
        /// and PromotionIdAttribute. Which node a lookup reaches depends only on the element it is
        /// called on.
        /// </summary>
        internal static readonly XName PromotionAppliedPromotionIdAttribute = "promotionId";
        internal static readonly XName ItemViewPromotionCounterAttribute = "promotionCounter";
        internal static readonly XName ItemViewPromotionEligibleAttribute = "eligible";
        internal static readonly XName PromotionAppliedDiscountAmount = "discountAmount";
        internal static readonly XName PromotionAppliedOriginalPrice = "originalPrice";
        internal static readonly XName PromotionAppliedDiscountType = "discountType";

        internal static readonly XName OffersOfferId = "offerId";
        /// <summary>
        /// OffersOverride and RewardsOverride are both "override", and OffersApplied and
        /// RewardsApplied are both "applied". The Offers and Rewards pairs differ only in their id
        /// names.
        /// </summary>
        internal static readonly XName OffersOverride = "override";
        internal static readonly XName OffersApplied = "applied";
        internal static readonly XName OffersPromotionId = "promotionId";
        internal static readonly XName RewardsRewardId = "rewardId";
        internal static readonly XName RewardsOverride = "override";
        internal static readonly XName RewardsApplied = "applied";
        internal static readonly XName RewardsPromotionId = "promotionId";
        internal static readonly XName PromotionElement = "Promotion";
        internal static readonly XName PromotionIdAttribute = "promotionId";
        internal static readonly XName PromotionExclusiveAttribute = "exclusive";
        internal static readonly XName PromotionOriginalPrice = "originalPrice";
        internal static readonly XName PromotionDiscountAmount = "discountAmount";
        internal static readonly XName PromotionDiscountType = "discountType";
        internal static readonly XName PromotionOriginalItemPromoQty = "originalItemPromoQty";
        internal static readonly XName PromotionOriginalProductCode = "originalProductCode";
        /// <summary>
        /// The string here is "hasPromoChoice", which differs from the field name, so search for
        /// the literal when tracing this name in XML samples.
        /// </summary>
        internal static readonly XName PromotionHasPromoCode = "hasPromoChoice";
        internal static readonly XName PromotionDiscountLimit = "discountLimit";
        internal static readonly XName PromotionName = "promotionName";
        /// <summary>
        /// Resolves to the bare name "id", so the result depends entirely on which element it is
        /// read from.
        /// </summary>
        internal static readonly XName CustomerIdAttribute = "id";
        internal static readonly XName CustomerLoyaltyCardId = "loyaltyCardId";
        internal static readonly XName CustomerLoyaltyCardType = "loyaltyCardType";
    }
}
