/*
 * Declares the administrative REST operations, each bound by WebInvoke or WebGet to a URI template
 * and answering in JSON. Content builds up in steps: a promotion template is registered,
 * promotions are created from it, and offers are associated with customers. Two reads take a
 * lastUpdate timestamp and return only the customers or offers modified since then, so a client
 * can poll incrementally. Each operation lists its own faults, separating an invalid session,
 * denied access and unknown template, promotion or user ids.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using OffersServer.ServiceModel.Data;
using System.ComponentModel;
using OffersServer.ServiceModel.Exceptions;

namespace OffersServer.ServiceModel
{
    /// <summary>
    /// Administrative api, available only to the content administrator.
    /// </summary>
    [ServiceContract]
    public interface IAdminService : IDisposable
    {
        /// <summary>
        /// Creates an admin account; unlike the customer RegisterUser it returns nothing and can
        /// raise AccessDeniedFault, so the caller's rights are checked.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, UriTemplate = "registerAdminUser")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(InvalidRequestFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        [Description("Register a User with administrative credentials")]
        void RegisterUser(RegisterUserArguments args);       
        
        /// <summary>
        /// Needs an existing template: an unknown template id raises InvalidTemplateIdFault, so
        /// CreatePromotionTemplate must run first.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat=WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json, Method="POST", UriTemplate="promotion")]
        [Description("Register a new promotion into the system, based on an existing promotion template")]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(InvalidTemplateIdFault))]
        CreatePromotionResponse CreatePromotion(CreatePromotionArguments arguments);  
      
        /// <summary>
        /// Registers the template that CreatePromotion later refers to by id; only access and
        /// session faults are declared.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat=WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json, Method="POST", UriTemplate="promotionTemplate")]
        [Description("Register new promotion template into the system")]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidSessionIdFault))]
        CreatePromotionTemplateResponse CreatePromotionTemplate(CreatePromotionTemplateArguments arguments);
              
        /// <summary>
        /// Associate new offers to customers
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, Method = "POST", UriTemplate = "associateOffer")]
        [Description("Associate new offers to customers")]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(InvalidPromotionIdFault))]
        [FaultContract(typeof(InvalidUserIdFault))]
        void AssociateOffer(AssociateOfferArguments arguments);

        /// <summary>
        /// Removes associations made by AssociateOffer; no id fault is declared, so only session
        /// and access failures come back as declared faults.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, Method = "POST", UriTemplate = "deleteOffersAssociation")]
        [Description("Delete an associated Offer.")]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void DeleteOffersAssociation(DeleteOffersAssociationArguments args);   
            

        /// <summary>
        /// The session id comes from the query string; a bad or refused session is reported with
        /// InvalidSessionIdFault or AccessDeniedFault.
        /// </summary>
        [OperationContract]
        [WebGet(RequestFormat=WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json, UriTemplate="promotions?sessionId={sessionId}")]
        [Description("Retrieve information about all registered promotions")]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidSessionIdFault))]
        GetAllPromotionsResponse GetAllPromotions(string sessionId);

        
        /// <summary>
        /// lastUpdate is parsed from the query string into a DateTime; passing the time of the
        /// previous poll returns only customers changed after it, so repeated calls fetch just the
        /// delta.
        /// </summary>
        [OperationContract]
        [WebGet(RequestFormat = WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json, UriTemplate = "modifiedCustomers?sessionId={sessionId}&lastUpdate={lastUpdate}")]
        [Description("Retrieve information about all customers which were modified since a given timestamp")]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidSessionIdFault))]
        GetCustomerModifiedSinceResponse GetCustomersModifiedSince(string sessionId, DateTime lastUpdate);  
        
        
        /// <summary>
        /// userId is an int bound from the query string; an id with no customer raises
        /// InvalidUserIdFault.
        /// </summary>
        [OperationContract]
        [WebGet(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "customer?userId={userId}&sessionId={sessionId}")]
        [Description("Retrieves information about a single customer")]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidUserIdFault))]
        [FaultContract(typeof(InvalidSessionIdFault))]
        GetCustomerResponse GetCustomer(int userId, string sessionId);
        
        /// <summary>
        /// Both ids travel in the query string of a POST, so no request body is needed; an unknown
        /// userId raises InvalidUserIdFault.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, Method = "POST", UriTemplate = "deleteUser?sessionId={sessionId}&userId={userId}")]
        [Description("Permanently removes all user's personal data")]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(InvalidUserIdFault))]
        void DeleteUser(int userId, string sessionId);

        /// <summary>
        /// Takes no session id because it produces one: the arguments go in the JSON body and the
        /// returned LoginResponse feeds later calls; bad credentials raise
        /// InvalidUserOrPasswordFault.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, Method = "POST", UriTemplate = "loginChangingPassword")]
        [Description("Logs an administrator while changing its password at the same time")]
        [FaultContract(typeof(InvalidUserOrPasswordFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        LoginResponse LoginChangingPassword(LoginChangingPasswordArguments args);


        /// <summary>
        /// Offer counterpart of GetCustomersModifiedSince, with the same lastUpdate query binding
        /// and polling use.
        /// </summary>
        [OperationContract]
        [WebGet(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "modifiedOffers?sessionId={sessionId}&lastUpdate={lastUpdate}")]
        [Description("Retrieve information about all offers which were modified since the given timestamp")]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidSessionIdFault))]
        GetOffersModifiedSinceResponse GetOffersModifiedSince(string sessionId, DateTime lastUpdate);

        
        /// <summary>
        /// Recipients and message travel in the JSON body; only session and access faults are
        /// declared.
        /// </summary>
        [OperationContract]   
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, Method = "POST", UriTemplate = "sendMarketingEmail")]
        [Description("Send a marketing e-mail message to a group of customers")]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void SendMarketingEmail(SendMarketingEmailArguments arguments);
    }
}
