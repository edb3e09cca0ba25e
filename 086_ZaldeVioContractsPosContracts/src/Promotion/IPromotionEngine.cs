namespace ZaldeVio.Contracts.PosContracts.Promotion
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using ZaldeVio.Contracts.PosContracts.Promotion.PromotionSteps;
    using ZaldeVio.Framework.ServiceContracts;

    /// <summary>
    /// The PromotionEngine Service Contract interface.
    /// </summary>
    [ServiceContract]
    public interface IPromotionEngine : IService
    {
        /// <summary>
        /// The apply promotion by redemption mode.
        /// </summary>
        /// <param name="mode">
        /// The mode.
        /// </param>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="PromotionResponse"/>.
        /// </returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "ApplyPromotionByRedemptionMode?mode={mode}")]
        PromotionResponse ApplyPromotionByRedemptionMode(RedemptionMode mode, PromotionRequest request);

        /// <summary>
        /// The apply promotion by promotion id.
        /// </summary>
        /// <param name="promotionIDs">
        /// The promotion ids.
        /// </param>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="PromotionResponse"/>.
        /// </returns>
        [OperationContract]
        PromotionResponse ApplyPromotionByPromotionId(int[] promotionIDs, PromotionRequest request);

        /// <summary>
        /// The apply promotion by promotion xml.
        /// </summary>
        /// <param name="promotionXml">
        /// The promotion xml.
        /// </param>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="PromotionResponse"/>.
        /// </returns>
        [OperationContract]
        PromotionResponse ApplyPromotionByPromotionXml(string promotionXml, PromotionRequest request);

        /// <summary>
        ///  Gets the products that must be sent so promotion engine can identify them as OnItemSold promotions
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerable{int}"/>.
        /// </returns>
        [OperationContract]
        IEnumerable<int> GetProductCodesForOnItemSoldPromotions();

        /// <summary>
        /// The apply item sold promotions.
        /// </summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="PromotionResponse"/>.
        /// </returns>
        [OperationContract]
        PromotionResponse ApplyItemSoldPromotions(PromotionRequest request);

        /// <summary>
        /// The apply tender type promotions.
        /// </summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="PromotionResponse"/>.
        /// </returns>
        [OperationContract]
        PromotionResponse ApplyTenderTypePromotions(PromotionRequest request);

        /// <summary>
        /// The load promotion by id.
        /// </summary>
        /// <param name="promotionId">
        /// The promotion id.
        /// </param>
        /// <returns>
        /// xml of the promotion
        /// </returns>
        [OperationContract]
        string LoadPromotionById(string promotionId);

        /// <summary>
        /// Load promotion by Id and kind.
        /// </summary>
        /// <param name="promotionId">
        /// The promotion id.
        /// </param>
        /// <param name="kind">
        /// The kind.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        [OperationContract]
        string LoadPromotionByIdAndKind(string promotionId, PromotionKind kind);

        /// <summary>
        /// The get general promotions.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerable{PromotionSummaryItem}"/>.
        /// </returns>
        [OperationContract]
        IEnumerable<PromotionSummaryItem> GetGeneralPromotions(PromotionRequest promotionRequest);

        /// <summary>
        /// Get all the available promotion steps for the specified promotion id. Only [item_sold] segments of the promotion engine
        /// will be considered as steps.
        /// </summary>
        /// <param name="promotionId">The promotion id.</param>
        /// <returns>
        /// The <see cref="IEnumerable{T}"/>.
        /// </returns>
        [OperationContract]
        IEnumerable<PromotionStep> GetPromotionSteps(string promotionId);
        
        /// <summary>
        /// Get all the available promotion steps for the specified promotion xml. Only [item_sold] segments of the promotion engine
        /// will be considered as steps.
        /// </summary>
        /// <param name="promotionXml">this promotion should come from a previously executed promotion applying function</param>
        /// <returns>
        /// The <see cref="IEnumerable{PromotionStep}"/>.
        /// </returns>
        [OperationContract]
        IEnumerable<PromotionStep> GetPromotionStepsFromXml(string promotionXml);

        /// <summary>
        /// The validate offer returns
        /// returns a response containing item sold, tender tags and printable text.
        /// </summary>
        /// <param name="promotionXmls">
        /// The promotion xmls.
        /// </param>
        /// <param name="promotionRequest">
        /// The promotion request.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable{OfferSummaryItem}"/>.
        /// </returns>
        [OperationContract]
        IEnumerable<OfferSummaryItem> ValidateOffer(IEnumerable<string> promotionXmls, PromotionRequest promotionRequest);

        /// <summary>
        /// The offer summary is a promotion that has a initial item sold
        /// </summary>
        /// <param name="promotionRequest">
        /// The promotion request.
        /// </param>
        /// <param name="barcode">
        /// The barcode.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable"/>.
        /// </returns>
        [OperationContract]
        IEnumerable<OfferSummaryItem> ValidateBarcodeOffer(PromotionRequest promotionRequest, string barcode);

        /// <summary>
        /// The create promotion and offers report.
        /// </summary>
        /// <param name="businessDay">The business day.</param>
        /// <param name="posId">The pos id.</param>
        /// <returns>The <see cref="string"/>.</returns>
        [OperationContract]
        [WebGet]
        string CreatePromotionAndOffersReport(int businessDay, int posId = 0);

        /// <summary>
        /// The apply promotion by promotion id.
        /// </summary>
        /// <param name="promotionIDs">
        /// The promotion ids.
        /// </param>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="PromotionResponse"/>.
        /// </returns>
        [OperationContract]
        PromotionResponse ApplyActivePromotionByPromotionId(int[] promotionIDs, PromotionRequest request);

        /// <summary>
        /// The apply promotion by promotion xml.
        /// </summary>
        /// <param name="promotionXml">
        /// The promotion xml.
        /// </param>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="PromotionResponse"/>.
        /// </returns>
        [OperationContract]
        PromotionResponse ApplyActivePromotionByPromotionXml(string promotionXml, PromotionRequest request);
    }
}
