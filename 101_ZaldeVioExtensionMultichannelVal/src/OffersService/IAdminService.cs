/*
 * Declares the administrative offers-server contract as a WCF service whose operations are mapped
 * to REST-style URIs through WebGet and WebInvoke templates. Reads such as promotions, modified
 * customers or offers, and single customers are GET calls whose session identifier, user id and
 * last-update timestamp come from the query string. Writes are POST calls: either the Method is
 * set explicitly, or it is left out and WebInvoke falls back to POST. Every operation except
 * LoginChangingPassword declares InvalidSessionIdFault, so a caller normally needs a session
 * identifier, passed either in the query string or inside the argument object.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data;
using ZaldeVio.Extension.Multichannel.Vallero.OffersService.Exceptions;
using OffersServer.ServiceModel.Exceptions;

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService
{
    /// <summary>
    /// The FaultContract attributes on each operation list the typed faults the service may return.
    /// A WCF client receives these as FaultException of that fault type and can catch each case
    /// separately, for example an unknown user id against a bad session, rather than a generic
    /// fault. Inheriting IDisposable lets the interface be used in a using block. Most operations
    /// name JSON for both request and response. RegisterUser and DeleteOffersAssociation set only
    /// ResponseFormat, so their request body keeps the WebInvoke default format of XML. A value in
    /// the query string that cannot be converted to the parameter type, such as a non-numeric
    /// userId, fails before the operation body runs.
    /// </summary>
    [ServiceContract]
    public interface IAdminService : IDisposable
    {
        /// <summary>
        /// Creates a new promotion, based on an existing promotion template.
        /// </summary>
        /// <param name="arguments">Method parameters</param>
        /// <returns>Create Promotion response</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "promotion", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [Description("Register a new promotion into the system, based on an existing promotion template")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidTemplateIdFault))]
        CreatePromotionResponse CreatePromotion(CreatePromotionArguments arguments);

        /// <summary>
        /// Registers a promotion template.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <returns>Created promotion template description.</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "promotionTemplate", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [Description("Register new promotion template into the system")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        CreatePromotionTemplateResponse CreatePromotionTemplate(CreatePromotionTemplateArguments arguments);

        /// <summary>
        /// Associates the offer.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        [OperationContract]
        [WebInvoke(UriTemplate = "associateOffer", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [Description("Associate new offers to customers")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidUserIdFault))]
        [FaultContract(typeof(InvalidPromotionIdFault))]
        void AssociateOffer(AssociateOfferArguments arguments);


        /// <summary>
        /// Retrieves the all promotions.
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <returns>Get All Promotions response</returns>
        [OperationContract]
        [WebGet(UriTemplate = "promotions?sessionId={sessionId}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [Description("Retrieve information about all registered promotions")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        GetAllPromotionsResponse GetAllPromotions(string sessionId);

        /// <summary>
        /// Retrieve information about all customer which were modified after a given timestamp
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="lastUpdate">The date of the last update.</param>
        /// <returns>Get Customer Modified Since response</returns>
        [OperationContract]
        [WebGet(UriTemplate = "modifiedCustomers?sessionId={sessionId}&lastUpdate={lastUpdate}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [Description("Retrieve information about all customers which were modified since a given time-stamp")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        GetCustomerModifiedSinceResponse GetCustomersModifiedSince(string sessionId, DateTime lastUpdate);

        /// <summary>
        /// Retrieves the information about a single customer.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>Get Customer response</returns>
        [OperationContract]
        [WebGet(UriTemplate = "customer?userId={userId}&sessionId={sessionId}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [Description("Retrieves information about a single customer")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidUserIdFault))]
        GetCustomerResponse GetCustomer(int userId, string sessionId);

        /// <summary>
        /// Deletes the user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        [OperationContract]
        [WebInvoke(UriTemplate = "deleteUser?sessionId={sessionId}&userId={userId}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [Description("Permanently removes all user's personal data")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidUserIdFault))]
        void DeleteUser(int userId, string sessionId);

        /// <summary>
        /// Logins the changing password.
        /// </summary>
        /// <param name="args">Method parameters</param>
        /// <returns>Login Changing Password response</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "loginChangingPassword", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [Description("Logs an administrator while changing its password at the same time")]
        [FaultContract(typeof(InvalidUserOrPasswordFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        LoginResponse LoginChangingPassword(LoginChangingPasswordArguments args);

        /// <summary>
        /// Retrieves the offers modified since.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="lastUpdate">The date of the last update.</param>
        /// <returns>Get Offers Modified Since response</returns>
        [OperationContract]
        [WebGet(UriTemplate = "modifiedOffers?sessionId={sessionId}&lastUpdate={lastUpdate}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [Description("Retrieve information about all offers which were modified since the given time-stamp")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        GetOffersModifiedSinceResponse GetOffersModifiedSince(string sessionId, DateTime lastUpdate);

        /// <summary>
        /// Sends the marketing email.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        [OperationContract]
        [WebInvoke(UriTemplate = "sendMarketingEmail", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [Description("Send a marketing e-mail message to a group of customers")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        void SendMarketingEmail(SendMarketingEmailArguments arguments);

        /// <summary>
        /// Registers a user.
        /// </summary>
        /// <param name="args">The arguments.</param>
        [OperationContract]
        [WebInvoke(UriTemplate = "registerAdminUser", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        [Description("Register a User with administrative credentials")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidRequestFault))]
        void RegisterUser(RegisterUserArguments args);

        /// <summary>
        /// Deletes the offers associations.
        /// </summary>
        /// <param name="args">The arguments.</param>
        [OperationContract]
        [WebInvoke(UriTemplate = "deleteOffersAssociation", Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        [Description("Delete an associated Offer.")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        void DeleteOffersAssociation(DeleteOffersAssociationArguments args);
    }
}
