/*
 * Declares the WCF REST contract for the offers back end: each operation maps an HTTP verb and URI
 * template to a method, with JSON bodies and responses where formats are set. Parameters named in
 * a template's query string are bound from the URL, and a single argument not named in the
 * template is read from the request body. Many calls identify the caller by a sessionId query
 * value, while Login, ResetPassword and ConfirmAccount all return LoginResponse. FaultContract
 * attributes list the typed faults each operation can send back.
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
    /// The interface inherits IDisposable, so implementations must provide Dispose; Dispose carries
    /// no OperationContract, so no URI reaches it.
    /// </summary>
    [ServiceContract]
    [Description("Offers back-end service")]
    public interface IOffersService : IDisposable
    {
        /// <summary>
        /// POST to users whose JSON body becomes RegisterUserArguments; faults cover an e-mail
        /// already taken, a wrong captcha answer, bad category or tag IDs and failed model
        /// validation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "users")]

        [Description(@"Register a new user in the database, generating a new unique identification number")]
        [FaultContract(typeof(EmailAlreadyRegisteredFault))]
        [FaultContract(typeof(WrongCaptchaAnswerFault))]
        [FaultContract(typeof(InvalidCategoryIdFault))]
        [FaultContract(typeof(InvalidTagIdFault))]
        [FaultContract(typeof(ModelValidationFault))]
        RegisterUserResponse RegisterUser(RegisterUserArguments args);

        /// <summary>
        /// POST to login with the credentials in the JSON body; bad credentials produce
        /// InvalidUserOrPasswordFault instead of a LoginResponse.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "login")]

        [Description(@"Logs into the system, generating a new Session ID to be used on further API calls")]
        [FaultContract(typeof(InvalidUserOrPasswordFault))]
        LoginResponse Login(LoginArguments args);

        /// <summary>
        /// GET whose sessionId comes from the query string, so sessionOwner?sessionId=abc binds
        /// "abc"; an unknown session yields InvalidSessionIdFault.
        /// </summary>
        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "sessionOwner?sessionId={sessionId}")]

        [Description(@"Retrieve the account information of the currently logged user")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        GetCustomerResponse GetSessionOwner(string sessionId);

        /// <summary>
        /// POST with no body: the session to end is taken from the query string, so the URL alone
        /// carries the call.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "logout?sessionId={sessionId}")]

        [Description(@"Logs out from the system, deleting the session")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void Logout(string sessionId);

        /// <summary>
        /// Uses PUT rather than POST, and the template has no session variable, so any session ID
        /// must travel inside the JSON body; tag changes can be refused with
        /// TagIdChangesLimitExceededFault.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "PUT",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "updateUser")]

        [Description(@"Updates the profile of the currently logged user")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(TagIdChangesLimitExceededFault))]
        [FaultContract(typeof(InvalidTagIdFault))]
        void UpdateUser(UpdateUserArguments arguments);

        /// <summary>
        /// The e-mail is the only argument and is not named in the template, so it is read from the
        /// request body; the result is a plain int.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "forgotUserId")]
        [Description(@"OLD API - REMOVE IT")]
        [Obsolete]
        int RequestUserId(string email);

        /// <summary>
        /// GET keyed by the query-string session; unlike the calls around it, it declares no fault
        /// contract.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "userOffers?sessionId={sessionId}")]

        [Description(@"Retrieve offers information from the currently logged user")]
        GetCustomerOffersResponse GetCustomerOffers(string sessionId);

        /// <summary>
        /// No ResponseFormat is set, so the default web message format applies to the byte array;
        /// promotionId is parsed from the query string as a long, so promotionId=42 becomes 42, and
        /// non-numeric text fails binding before the method runs.
        /// </summary>
        [OperationContract]
        [WebGet(
            UriTemplate = "promotionImage?promotionId={promotionId}")]

        [Description(@"Retrieve the raw promotional image associated to a single promotion")]
        [FaultContract(typeof(InvalidPromotionIdFault))]
        byte[] GetPromotionImage(long promotionId);

        /// <summary>
        /// POST whose JSON body becomes SelectForNextPurchaseArguments; a bad session or offer ID
        /// is reported through the two declared faults.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "selectForNextPurchase")]

        [Description(@"Select offers for the next purchase")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(InvalidOfferIdFault))]
        void SelectForNextPurchase(SelectForNextPurchaseArguments args);

        /// <summary>
        /// Besides an invalid session, this call can refuse the caller with AccessDeniedFault,
        /// whereas SelectForNextPurchase declares an offer-ID fault instead.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "redeemOffers")]

        [Description(@"Marks offers as redeemed")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        void RedeemOffers(RedeemOffersArguments args);

        /// <summary>
        /// Shares ArchivingOfferArguments and its fault list with UnarchiveOffer, so only the URI
        /// template tells the two calls apart.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "archiveOffer",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json
            )]

        [Description(@"Archives an offer")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(InvalidOfferIdFault))]
        void ArchiveOffer(ArchivingOfferArguments args);

        /// <summary>
        /// Takes the same ArchivingOfferArguments body as ArchiveOffer, so one payload shape serves
        /// both directions.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "unarchiveOffer",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json
            )]

        [Description(@"Unarchives an offer")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(InvalidOfferIdFault))]
        void UnarchiveOffer(ArchivingOfferArguments args);

        /// <summary>
        /// Takes no parameters and no session, so it can be called without first logging in.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "restaurants")]

        [Description(@"Retrieve information about all restaurants participating in the Offers program")]
        GetParticipantRestaurantsResponse GetParticipantRestaurants();

        /// <summary>
        /// POST with the session in the query string and no body; the reasons for leaving are not
        /// part of this call, since SetUnsubscribeReasons carries them.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "unsubscribeUser?sessionId={sessionId}")]

        [Description(@"Unsubscribes the currently logged user from the Offers program")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void UnsubscribeUser(string sessionId);

        /// <summary>
        /// Counterpart to UnsubscribeUser, with the same query-string session and the same single
        /// declared fault.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "resubscribeUser?sessionId={sessionId}")]

        [Description(@"Rejoin the currently logged user to the Offers program (after unsubscribe)")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void ResubscribeUser(string sessionId);

        /// <summary>
        /// Takes no session or parameters and declares no fault.
        /// </summary>
        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "offersCategories")]

        [Description(@"Retrieve all registered Offer Categories")]
        OfferCategoriesResponse GetOfferCategories();

        /// <summary>
        /// The template has no query variables, so the session and the preference values both
        /// arrive inside the JSON body as SetNotificationPreferencesArguments.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "setNotificationPreferences")]

        [Description(@"Set the user's notification preferences")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void SetNotificationPreferences(SetNotificationPreferencesArguments arguments);

        /// <summary>
        /// The e-mail is a bare string body, so the client posts a JSON string literal rather than
        /// an object; an unregistered address yields EmailNotRegisteredFault.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "requestPasswordReset")]

        [Description(@"Request a password reset e-mail")]
        [FaultContract(typeof(EmailNotRegisteredFault))]
        void RequestPasswordReset(string email);

        /// <summary>
        /// Returns LoginResponse like Login, and can fail on an unknown e-mail or a wrong
        /// confirmation code.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "resetPassword")]

        [Description(@"Reset the user password")]
        [FaultContract(typeof(EmailNotRegisteredFault))]
        [FaultContract(typeof(InvalidConfirmationCodeFault))]
        LoginResponse ResetPassword(ResetPasswordArguments arguments);

        /// <summary>
        /// The query key code binds to the confirmationCode parameter, so
        /// confirmAccount?code=123&amp;email=a gives confirmationCode "123" and email "a"; both
        /// arrive as strings.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "confirmAccount?code={confirmationCode}&email={email}")]

        [Description(@"Assert the confirmation code was received by the user")]
        [FaultContract(typeof(EmailNotRegisteredFault))]
        [FaultContract(typeof(InvalidConfirmationCodeFault))]
        LoginResponse ConfirmAccount(string confirmationCode, string email);

        /// <summary>
        /// Unlike RequestPasswordReset, the e-mail is taken from the query string, so this POST
        /// needs no body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "resendConfirmation?email={email}")]

        [Description(@"Resends the account confirmation code to the user")]
        [FaultContract(typeof(EmailNotRegisteredFault))]
        void ResendConfirmation(string email);

        /// <summary>
        /// Session and device details come in AssociateDeviceArguments; only an invalid session is
        /// declared as a fault.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "associateDevice")]

        [Description(@"Associate a device to logged account")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void AssociateDevice(AssociateDeviceArguments arguments);

        /// <summary>
        /// Declares no fault contract, so no typed fault is advertised for this call.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "removeDeviceAssociation")]

        [Description(@"Removes a device association")]
        void RemoveDeviceAssociation(RemoveDeviceAssociationArguments arguments);

        /// <summary>
        /// GET binding both tagId and sessionId from the query string; AccessDeniedFault is
        /// declared alongside the invalid session and tag faults.
        /// </summary>
        [OperationContract]
        [WebGet(
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "customerByTag?tagId={tagId}&sessionId={sessionId}"
            )]

        [Description(@"Retrieves information about a single customer")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidTagIdFault))]
        GetCustomerResponse GetCustomerByTagId(string tagId, string sessionId);

        /// <summary>
        /// Looks up a customer by the code query value and shares its full fault list, including
        /// the loyalty-card and reward faults, with RetrieveCustomerByValleroRandomCode.
        /// </summary>
        [OperationContract]
        [WebGet(
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "customerByMobileCode?code={code}&sessionId={sessionId}"
            )]

        [Description(@"Retrieves information about a single customer")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidTagIdFault))]
        [FaultContract(typeof(AlreadyRedeemedOfferIdFault))]
        [FaultContract(typeof(InvalidLoyaltyCardFault))]
        [FaultContract(typeof(InactiveLoyaltyCardFault))]
        [FaultContract(typeof(InvalidRewardFault))]
        GetCustomerResponse RetrieveCustomerByMobileCode(string code, string sessionId);

        /// <summary>
        /// The query key randomCode binds to the parameter code, and storeId is parsed as an int,
        /// so storeId=7&amp;randomCode=X1 gives storeId 7 and code "X1"; a non-numeric storeId
        /// fails binding before the method runs.
        /// </summary>
        [OperationContract]
        [WebGet(
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "customerByRandomCode?storeId={storeId}&randomCode={code}&sessionId={sessionId}"
            )]

        [Description(@"Retrieves information about a single customer")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidTagIdFault))]
        [FaultContract(typeof(AlreadyRedeemedOfferIdFault))]
        [FaultContract(typeof(InvalidLoyaltyCardFault))]
        [FaultContract(typeof(InactiveLoyaltyCardFault))]
        [FaultContract(typeof(InvalidRewardFault))]
        GetCustomerResponse RetrieveCustomerByValleroRandomCode(int storeId, string code, string sessionId);

        /// <summary>
        /// Takes the same query parameters as GetCustomerByTagId but returns
        /// GetCustomerWithOffersResponse, and it can also report AlreadyRedeemedOfferIdFault.
        /// </summary>
        [OperationContract]
        [WebGet(
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "customerWithOffersByTag?tagId={tagId}&sessionId={sessionId}"
            )]

        [Description(@"Retrieves information about a single customer")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidTagIdFault))]
        [FaultContract(typeof(AlreadyRedeemedOfferIdFault))]
        GetCustomerWithOffersResponse GetCustomerWithOffersByTag(string tagId, string sessionId);

        /// <summary>
        /// Takes only an e-mail from the query string, with no session and no declared fault.
        /// </summary>
        [OperationContract]
        [WebGet(
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "userStatus?email={email}"
            )]

        [Description(@"Retrieves the status of an user account")]
        GetUserStatusResponse GetUserStatus(string email);

        /// <summary>
        /// The template has no query variables, so the session and the reasons both arrive in the
        /// JSON body as SetUnsubscribeReasonsArguments.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "setUnsubscribeReasons")]

        [Description(@"Saves the reasons why the customer unsubscribed from the program")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void SetUnsubscribeReasons(SetUnsubscribeReasonsArguments arguments);

        /// <summary>
        /// POST rather than DELETE; the session comes from the query string and the body stays
        /// empty.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "deleteUser?sessionId={sessionId}")]

        [Description(@"Permanently delete the account of the currently logged user")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void DeleteUser(string sessionId);

        /// <summary>
        /// Returns a bare int as JSON, so a response body of 3 means three unviewed offers.
        /// </summary>
        [OperationContract]
        [WebGet(
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "UnviewedOffersCount?sessionId={sessionId}"
            )]

        [Description(@"Get the count of the user's unviewed offers.")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        int UnviewedOffersCount(string sessionId);

        /// <summary>
        /// Works through GET with only the e-mail from the query string, so the call is a single
        /// URL with no body; it needs no session and declares no fault.
        /// </summary>
        [OperationContract]
        [WebGet(
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "quickOptOut?email={email}"
            )]

        [Description(@"Disable Email notification for a user.")]
        void QuickOptOut(string email);
    }
}
