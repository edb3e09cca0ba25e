namespace ZaldeVio.Contracts.PosContracts.Offers
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using ZaldeVio.Contracts.PosContracts.Promotion;
    using ZaldeVio.Contracts.PosContracts.Promotion.PromotionSteps;
    using ZaldeVio.Framework.ServiceContracts;

    /// <summary>
    /// The Offers Client contract.
    /// </summary>
    [ServiceContract]
    public interface IOffersClient : IService
    {
        /// <summary>
        /// Returns the information of the customer associated with the given tag id.
        /// </summary>
        /// <param name="tagId">
        /// The tag id.
        /// </param>        
        /// <param name="ignoreCachedData">
        /// Whether data cached in profile db will be ignored
        /// </param>
        /// <returns>
        /// The <see cref="CustomerData"/>.
        /// </returns>   
        /// <deprecated>Deprecated due support to valleRo Offers Silver Solution</deprecated>
        [OperationContract]
        [WebGet]
        [Obsolete("Deprecated due support to valleRo Offers Silver Solution")]
        CustomerData RetrieveCustomerInfo(string tagId, bool ignoreCachedData);

        /// <summary>
        /// Returns the information of the customer with the given customer id.
        /// </summary>
        /// <param name="customerId">
        /// The customer id.
        /// </param>        
        /// <param name="offerId">
        /// The offer Id where the user previously being identified was put in.
        /// </param>
        /// <returns>
        /// The <see cref="CustomerData"/>.
        /// </returns>   
        [OperationContract]
        [WebGet]
        CustomerData RetrieveCustomer(int customerId, long offerId);

        /// <summary>
        /// Returns the information of the customer associated with the given mobile code.
        /// </summary>
        /// <param name="code">
        /// The mobile code.
        /// </param>        
        /// <returns>
        /// The <see cref="CustomerData"/>.
        /// </returns>   
        [OperationContract]
        [WebGet]
        CustomerData RetrieveCustomerByMobileCode(string code);

        /// <summary>
        /// Returns the information of the customer associated with the given vallero random code.
        /// </summary>
        /// <param name="code">
        /// The vallero random code.
        /// </param>        
        /// <returns>
        /// The <see cref="CustomerData"/>.
        /// </returns>   
        [OperationContract]
        [WebGet]
        CustomerData RetrieveCustomerByValleroRandomCode(string code);

        /// <summary>
        /// Returns the information of the customer associated with the given tag id and all offers
        /// associated with this customer.
        /// </summary>
        /// <param name="tagId">
        /// The tag id.
        /// </param>
        /// <param name="ignoreCachedData">
        /// Whether data cached in profile db will be ignored
        /// </param>
        /// <returns>
        /// The <see cref="CustomerDataWithOffers"/>.
        /// </returns>
        [OperationContract]
        [WebGet]
        CustomerDataWithOffers RetrieveCustomerInfoWithOffers(string tagId, bool ignoreCachedData);

        /// <summary>
        /// Run the offer provided in the offer request
        /// </summary>
        /// <returns>
        /// The <see cref="PromotionResponse"/>.
        /// </returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "RunOffer")]
        PromotionResponse RunOffer(RunOfferRequest runOfferRequest);

        /// <summary>
        /// Run The offer only if offer is active else ignore promotion
        /// </summary>
        /// <returns>
        /// The <see cref="PromotionResponse"/>.
        /// </returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "RunActiveOffer")]
        PromotionResponse RunActiveOffer(RunOfferRequest runOfferRequest);

        /// <summary>
        /// Update the database with the information about the offer choosen
        /// by the customer towards the ones associated with him, so the offers
        /// database know which offer the customer has used in this sale.
        /// </summary>
        /// <param name="customerId">
        /// The customer id.
        /// </param>
        /// <param name="overriden">
        /// Set to true if the offer was overriden by the server. This flag is to decide
        /// if the offer is to be marked as redeemed against the customer account
        /// </param>
        /// <deprecated>Deprecated due support to valleRo Offers Silver Solution</deprecated>
        [OperationContract]
        [WebInvoke(UriTemplate = "RedeemCustomerSelectedOffer?customerId={customerId}&overriden={overriden}")]
        [Obsolete("Deprecated due support to valleRo Offers Silver Solution")]
        void RedeemCustomerSelectedOffer(int customerId, bool overriden = false);

        /// <summary>
        /// For a given customer, update the database with the information about the offer choosen
        /// by the customer towards the ones associated with him, so the offers
        /// database know which offer the customer has used in this sale.
        /// </summary>
        /// <param name="customerId">
        /// The customer id.
        /// </param>
        /// <param name="offerId">
        /// The offer id.
        /// </param>
        /// <param name="overriden">
        /// Set to true if the offer was overriden by the server. This flag is to decide
        /// if the offer is to be marked as redeemed against the customer account
        /// </param>
        [OperationContract]
        [WebInvoke(UriTemplate = "RedeemOffer?customerId={customerId}&offerId={offerId}&overriden={overriden}")]
        void RedeemOffer(int customerId, long offerId, bool overriden = false);

        /// <summary>
        /// For a given customer, update the database with the information about the offer choosen
        /// by the customer towards the ones associated with him, so the offers
        /// database know which offer the customer has used in this sale.
        /// </summary>
        /// <param name="customerId">
        /// The customer id.
        /// </param>
        /// <param name="offerId">
        /// The offer id.
        /// </param>
        /// <param name="promotionXml">
        /// The promotion Xml.
        /// </param>
        [OperationContract]
        [WebInvoke(UriTemplate = "RegisterOffer?customerId={customerId}&offerId={offerId}")]
        void RegisterOffer(int customerId, long offerId, string promotionXml);

        /// <summary>
        /// The create offers report.
        /// </summary>
        /// <param name="businessDay">The business day.</param>
        /// <param name="posId">The pos id.</param>
        /// <returns>The <see cref="string"/>.</returns>
        [OperationContract]
        [WebGet]
        string CreateOffersReport(int businessDay, int posId = 0);

        /// <summary>
        /// The validate offer.
        /// </summary>
        /// <param name="runOfferRequest">
        /// The offer and client necessary data to run the promotion engine
        /// </param>
        /// <returns>
        /// The OfferSummaryItem.
        /// </returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "ValidateOffer")]
        OfferSummaryItem ValidateOffer(RunOfferRequest runOfferRequest);

        /// <summary>
        /// The get offer steps.
        /// </summary>
        /// <param name="offerId">
        /// The offer id.
        /// </param>
        /// <param name="customerId">
        /// The customer id.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable{PromotionStep}"/>.
        /// </returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetOfferSteps?offerId={offerId}&customerId={customerId}")]
        IEnumerable<PromotionStep> GetOfferSteps(Int64 offerId, int customerId);
    }
}
