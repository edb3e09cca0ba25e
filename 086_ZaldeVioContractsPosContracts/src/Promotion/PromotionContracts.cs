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
        OnItemSold,
        OnTender
    }

    /// <summary>
    /// Used to pick between an offer and a promotion when both may share an ID.
    /// </summary>
    public enum PromotionKind
    {
        Promotion,
        Offer
    }


    /// <summary>
    /// Cause for PromotionEngineHost.PromotionRejected event
    /// </summary>
    public enum PromotionRejectionCause
    {
        None,
        Expired,
        InvalidStore,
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
        Other
    }
}
