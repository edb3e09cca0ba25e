/*
 * Declares the customer-facing REST operations, each bound by WebInvoke or WebGet to a URI
 * template with JSON bodies and replies. An account is registered and confirmed with a code sent
 * by e-mail; Login, ConfirmAccount and ResetPassword return a LoginResponse, and session-bound
 * operations take its session id and declare InvalidSessionIdFault. The remaining calls manage
 * profile, subscription, devices and offers, while categories, restaurants, user status and quick
 * opt-out take no session. WebInvoke entries that set no Method use the WCF default of POST.
 */
using System;
using System.ComponentModel;
using System.Linq;
using OffersServer.ServiceModel.Data;
using OffersServer.ServiceModel.Exceptions;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace OffersServer.ServiceModel
{
    /// <summary>
    /// Offers back-end service
    /// </summary>
    [ServiceContract]
    [Description("Offers back-end service")]
    public interface IOffersService: IDisposable
    {
        #region User Account actions

        /// <summary>
        /// A duplicate e-mail raises EmailAlreadyRegisteredFault and a failed captcha
        /// WrongCaptchaAnswerFault; on success the server generates a new identification number for
        /// the account.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat=WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json, Method = "POST", UriTemplate = "users")]
        [Description("Register a new user in the database, generating a new unique identification number")]
        [FaultContract(typeof(InvalidCategoryIdFault))]
        [FaultContract(typeof(EmailAlreadyRegisteredFault))]
        [FaultContract(typeof(ModelValidationFault))]
        [FaultContract(typeof(InvalidTagIdFault))]
        [FaultContract(typeof(WrongCaptchaAnswerFault))]
        RegisterUserResponse RegisterUser(RegisterUserArguments args);

        /// <summary>
        /// Takes credentials rather than a session id; a wrong user or password raises
        /// InvalidUserOrPasswordFault, and the returned session id is what the other calls expect.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, Method = "POST", UriTemplate = "login")]
        [Description("Logs into the system, generating a new Session ID to be used on further API calls")]
        [FaultContract(typeof(InvalidUserOrPasswordFault))]
        LoginResponse Login(LoginArguments args);

        /// <summary>
        /// Deletes the session, so later calls with the same id are expected to fail with
        /// InvalidSessionIdFault.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, Method = "POST", UriTemplate = "logout?sessionId={sessionId}")]
        [Description("Logs out from the system, deleting the session")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void Logout(string sessionId);

        /// <summary>
        /// Same GetCustomerResponse as the admin lookups, but the customer is the one owning the
        /// session rather than one chosen by id.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "sessionOwner?sessionId={sessionId}")]
        [Description("Retrieve the account information of the currently logged user")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        GetCustomerResponse GetSessionOwner(string sessionId);

        /// <summary>
        /// Uses PUT, the only write here that is not POST; changing the tag id too often raises
        /// TagIdChangesLimitExceededFault and an unknown tag raises InvalidTagIdFault.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, Method = "PUT", UriTemplate = "updateUser")]
        [Description("Updates the profile of the currently logged user")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(InvalidTagIdFault))]
        [FaultContract(typeof(TagIdChangesLimitExceededFault))]
        void UpdateUser(UpdateUserArguments arguments);

        /// <summary>
        /// Leaves the account in place: ResubscribeUser reverses it, and SetUnsubscribeReasons
        /// records the reasons.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, Method = "POST", UriTemplate = "unsubscribeUser?sessionId={sessionId}")]
        [Description("Unsubscribes the currently logged user from the Offers program")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void UnsubscribeUser(string sessionId);

        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json, Method="POST", UriTemplate="resubscribeUser?sessionId={sessionId}")]
        [Description("Rejoin the currently logged user to the Offers program (after unsubscribe)")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void ResubscribeUser(string sessionId);

        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json, Method = "POST", UriTemplate = "forgotUserId")]
        [Description("OLD API - REMOVE IT")]
        [Obsolete]
        int RequestUserId(string email);
        

        /// <summary>
        /// The template has no parameters, so the e-mail string is read from the JSON body; an
        /// unknown address raises EmailNotRegisteredFault.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "requestPasswordReset")]
        [Description("Request a password reset e-mail")]
        [FaultContract(typeof(EmailNotRegisteredFault))]
        void RequestPasswordReset(string email);

        /// <summary>
        /// Completes the reset begun by RequestPasswordReset and returns a LoginResponse directly;
        /// a wrong code raises InvalidConfirmationCodeFault.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "resetPassword")]
        [Description("Reset the user password")]
        [FaultContract(typeof(EmailNotRegisteredFault))]
        [FaultContract(typeof(InvalidConfirmationCodeFault))]
        LoginResponse ResetPassword(ResetPasswordArguments arguments);

        /// <summary>
        /// The query key is code but binds to confirmationCode; a POST with both values in the URL
        /// and an empty body confirms the account and returns a LoginResponse.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "confirmAccount?code={confirmationCode}&email={email}")]
        [Description("Assert the confirmation code was received by the user")]
        [FaultContract(typeof(InvalidConfirmationCodeFault))]
        [FaultContract(typeof(EmailNotRegisteredFault))]
        LoginResponse ConfirmAccount(string confirmationCode, string email);

        /// <summary>
        /// Sends the code again for ConfirmAccount; the e-mail comes from the query string and an
        /// unknown one raises EmailNotRegisteredFault.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "resendConfirmation?email={email}")]
        [Description("Resends the account confirmation code to the user")]
        [FaultContract(typeof(EmailNotRegisteredFault))]
        void ResendConfirmation(string email);

        /// <summary>
        /// Links a device to the account of the session; RemoveDeviceAssociation undoes it.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json, UriTemplate="associateDevice")]
        [Description("Associate a device to logged account")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void AssociateDevice(AssociateDeviceArguments arguments);

        /// <summary>
        /// Unlike AssociateDevice, no fault contract is declared here.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat =WebMessageFormat.Json, UriTemplate="removeDeviceAssociation")]
        [Description("Removes a device association")]
        void RemoveDeviceAssociation(RemoveDeviceAssociationArguments arguments);

        /// <summary>
        /// An unknown offer id raises InvalidOfferIdFault.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat=WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json, UriTemplate="selectForNextPurchase")]
        [Description("Select offers for the next purchase")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(InvalidOfferIdFault))]
        void SelectForNextPurchase(SelectForNextPurchaseArguments args);

        /// <summary>
        /// Reads the offers of the session's customer; UnviewedOffersCount returns only a count of
        /// the unviewed ones.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat=WebMessageFormat.Json, UriTemplate="userOffers?sessionId={sessionId}")]
        [Description("Retrieve offers information from the currently logged user")]
        GetCustomerOffersResponse GetCustomerOffers(string sessionId);

        /// <summary>
        /// Needs no session, so an account can be checked by e-mail before logging in.
        /// </summary>
        [OperationContract]
        [WebGet(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "userStatus?email={email}")]
        [Description("Retrieves the status of an user account")]
        GetUserStatusResponse GetUserStatus(string email);

        /// <summary>
        /// No ResponseFormat is set here; an unknown promotion id raises InvalidPromotionIdFault.
        /// </summary>
        [WebGet(UriTemplate = "promotionImage?promotionId={promotionId}")]
        [Description("Retrieve the raw promotional image associated to a single promotion")]
        [FaultContract(typeof(InvalidPromotionIdFault))]
        [OperationContract]
        byte[] GetPromotionImage(long promotionId);

        /// <summary>
        /// Declares AccessDeniedFault, so a valid session may still be refused the redemption.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "redeemOffers", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(AccessDeniedFault))]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [Description("Marks offers as redeemed")]
        void RedeemOffers(RedeemOffersArguments args);

        /// <summary>
        /// ArchiveOffer and UnarchiveOffer share ArchivingOfferArguments and the same faults,
        /// differing only in direction.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "archiveOffer", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(InvalidOfferIdFault))]
        [Description("Archives an offer")]
        void ArchiveOffer(ArchivingOfferArguments args);

        [OperationContract]
        [WebInvoke(UriTemplate = "unarchiveOffer", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(InvalidOfferIdFault))]
        [Description("Unarchives an offer")]
        void UnarchiveOffer(ArchivingOfferArguments args);

        /// <summary>
        /// Public list: no session parameter and no faults.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate="offersCategories", ResponseFormat = WebMessageFormat.Json)]
        [Description("Retrieve all registered Offer Categories")]
        OfferCategoriesResponse GetOfferCategories();

        /// <summary>
        /// POST by default since no Method is given; requires a valid session.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "setNotificationPreferences", RequestFormat=WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json)]
        [Description("Set the user's notification preferences")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void SetNotificationPreferences(SetNotificationPreferencesArguments arguments);

        /// <summary>
        /// Public like GetOfferCategories: no session or fault is declared.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "restaurants", ResponseFormat = WebMessageFormat.Json)]
        [Description("Retrieve information about all restaurants participating in the Offers program")]
        GetParticipantRestaurantsResponse GetParticipantRestaurants();

        /// <summary>
        /// Looks a customer up by tag id string; InvalidTagIdFault reports a tag with no match and
        /// AccessDeniedFault a session refused this lookup.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate="customerByTag?tagId={tagId}&sessionId={sessionId}", RequestFormat=WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json)]
        [Description("Retrieves information about a single customer")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        [FaultContract(typeof(InvalidTagIdFault))]
        [FaultContract(typeof(AccessDeniedFault))]
        GetCustomerResponse GetCustomerByTagId(string tagId, string sessionId);

        /// <summary>
        /// Pairs with UnsubscribeUser; only an invalid session is declared as a fault.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "setUnsubscribeReasons", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [Description("Saves the reasons why the customer unsubscribed from the program")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void SetUnsubscribeReasons(SetUnsubscribeReasonsArguments arguments);

        /// <summary>
        /// Deletes the session owner's own account, unlike the admin DeleteUser which takes a
        /// userId; ResubscribeUser cannot bring it back.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "deleteUser?sessionId={sessionId}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [Description("Permanently delete the account of the currently logged user")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        void DeleteUser(string sessionId);

        /// <summary>
        /// Returns a bare int count of unviewed offers for the session's customer, 0 when every
        /// offer has been viewed.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "UnviewedOffersCount?sessionId={sessionId}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [Description("Get the count of the user's unviewed offers.")]
        [FaultContract(typeof(InvalidSessionIdFault))]
        int UnviewedOffersCount(string sessionId);

        /// <summary>
        /// Needs only an e-mail and no session, and is bound to GET; it disables e-mail
        /// notifications for that address.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "quickOptOut?email={email}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [Description("Disable Email notification for a user.")]
        void QuickOptOut(string email);
        #endregion
    }
}
