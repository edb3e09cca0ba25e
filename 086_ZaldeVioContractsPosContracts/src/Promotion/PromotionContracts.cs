using System.Xml.Linq;
using ZaldeVio.Framework.ServiceContracts;
using System.ServiceModel;
using System.Collections.Generic;

namespace ZaldeVio.Contracts.PosContracts.Promotion
{
    /// <summary>
    /// WCF exposes only the members marked OperationContract, so a method added without the
    /// attribute stays invisible to clients.
    /// </summary>
    [ServiceContract]
    public interface IPromotionTool : IService
    {
        [OperationContract]
        void Store(XElement promotionXml);

        /// <summary>
        /// For backward compatibility: Will first try to find a specific offer, then a specific promotion
        /// </summary>
        /// <param name="id">ID of promotion or offer</param>
        [OperationContract]
        string LoadPromotionById(string id);

        [OperationContract]
        string LoadPromotionByIdAndKind(string id, PromotionKind kind);

        /// <summary>
        /// Gets a list of active promotions or offer with a specific redemption mode
        /// </summary>
        [OperationContract]
        string GetPromotionsByRedemptionMode(RedemptionMode mode);

        /// <summary>
        /// Optional parameter defaults are not part of the WCF contract, so remote callers always
        /// send both values explicitly.
        /// </summary>
        [OperationContract]
        void ImportPromotionsFromFile(string filePath = null, bool forceOverride = false);

        [OperationContract]
        string GetPromotionByBarcode(string barcode);

        [OperationContract]
        IEnumerable<string> GetBarcodePromotions();

        [OperationContract]
        IEnumerable<long> GetExclusivePromotionsIds();

        [OperationContract]
        void ReloadPromotionDb();

        [OperationContract]
        IEnumerable<long> GetEveryDayPromotionsIds();

        [OperationContract]
        string GetPromotionsActiveMode();
    }

    /// <summary>
    /// Values are implicit from zero, so reordering or inserting members changes the numbers stored
    /// or sent by older callers.
    /// </summary>
    public enum RedemptionMode
    {
        Manual,
        OnTotal,
        OnOrderTotal = OnTotal,  // name used by callers built against another version
        ProductIsSold = OnItemSold,  // name used by callers built against another version
        OnItemSold = 2,
        TenderType = OnTender,  // name used by callers built against another version
        OnTender = 3,

        // Further values named by callers built against another version of this enum.
        OnOrder = 4,
        ByBarcode = 5
    }

    /// <summary>
    /// Used to pick between an offer and a promotion when both may share an ID.
    /// </summary>
    public enum PromotionKind
    {
        Promotion,
        Offer,

        // Further values named by callers built against another version of this enum.
        BarcodeDiscountOffer = 2,
        UnknownPromotion = 3
    }


    /// <summary>
    /// Cause for PromotionEngineHost.PromotionRejected event
    /// </summary>
    public enum PromotionRejectionCause
    {
        None,
        Expired,
        OfferNotAllowedAtThisRestaurant = InvalidStore,  // name used by callers built against another version
        InvalidStore = 2,
        MissingProducts,
        InvalidPod,
        InvalidDateTime,
        InvalidSaleType,
        InvalidSalesChannel,
        Outage,        // The promotion could not be applied because the PE is down while SIOS was working in online mode
        InvalidSaleAmount,
        InvalidItemQuantity,
        InvalidTenderType,
        TotalPriceDidNotDecrease,
        IndividualPriceDidNotDecrease,
        Other,

        // Further values named by callers built against another version of this enum.
        ConditionNotMet = 15,
        InvalidProductTax = 16,
        MissingDiscountItem = 17,
        MissingRequiredItem = 18,
        LowerPriorityDiscountItemRejected = 19,
        LowerPriorityPromotion = 20,
        NotEligible = 21,
        NotBestActionRejected = 22,
        NotBestReevaluateRejected = 23,
        AwherenceRejected = 24,
        InactivePromotion = 25,
        DiscardedAlternative = 26,
        AlreadyAppliedThisLoop = 27,
        ExceedsMaximumLoops = 28,
        PromotionAlreadyApplied = 29,
        LimitNumberOfTimesExceeded = 30,
        PromotionSuppressedCouponLimit = 31
    }
}
