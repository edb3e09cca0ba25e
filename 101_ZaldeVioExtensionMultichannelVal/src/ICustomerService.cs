[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="ICustomerService")]
public interface ICustomerService {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/Register", ReplyAction="http://tempuri.org/ICustomerService/RegisterResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfstring Register(
                string marketId, 
                string languageName, 
                string userName, 
                string password, 
                string firstName, 
                string lastName, 
                string nickName, 
                string mobileNumber, 
                string emailAddress, 
                byte preferredNotification, 
                bool receivePromotions, 
                string application, 
                System.Nullable<int> gender, 
                System.Nullable<int> customerId, 
                CustomerAccountData[] accountItems, 
                RemoteOrderInterface.Customer.Contracts.CustomerCardData[] cardItems, 
                System.Nullable<int> yearOfBirth, 
                System.Nullable<byte> monthOfBirth, 
                System.Nullable<byte> dayOfBirth, 
                System.Nullable<int> ethnicity, 
                bool isActive, 
                bool isPrivacyPolicyAccepted);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/KeepAlive", ReplyAction="http://tempuri.org/ICustomerService/KeepAliveResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfstring KeepAlive(string marketId, string application, string userName);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/Update", ReplyAction="http://tempuri.org/ICustomerService/UpdateResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerInfonCZiWXy0 Update(
                string marketId, 
                string languageName, 
                string userName, 
                string newUserName, 
                string password, 
                string firstName, 
                string lastName, 
                string nickName, 
                string mobileNumber, 
                string emailAddress, 
                byte preferredNotification, 
                bool receivePromotions, 
                string application, 
                System.Nullable<int> gender, 
                System.Nullable<int> yearOfBirth, 
                System.Nullable<byte> monthOfBirth, 
                System.Nullable<byte> dayOfBirth, 
                System.Nullable<int> ethnicity, 
                CustomerAccountData[] accountItems, 
                RemoteOrderInterface.Customer.Contracts.CustomerCardData[] cardItems, 
                bool isPrivacyPolicyAccepted);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/UpdatePayment", ReplyAction="http://tempuri.org/ICustomerService/UpdatePaymentResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerInfonCZiWXy0 UpdatePayment(
                string marketId, 
                string languageName, 
                string userName, 
                CustomerAccountData[] accountItems, 
                RemoteOrderInterface.Customer.Contracts.CustomerCardData[] cardItems, 
                string application);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/Authenticate", ReplyAction="http://tempuri.org/ICustomerService/AuthenticateResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerInfonCZiWXy0 Authenticate(
                string marketId, 
                string application, 
                string languageName, 
                string userName, 
                string password, 
                string newPassword);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/ResetPassword", ReplyAction="http://tempuri.org/ICustomerService/ResetPasswordResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfstring ResetPassword(
                string marketId, 
                string application, 
                string languageName, 
                string userName);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/ChangePassword", ReplyAction="http://tempuri.org/ICustomerService/ChangePasswordResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfstring ChangePassword(
                string marketId, 
                string application, 
                string languageName, 
                string userName, 
                string password, 
                string newPassword);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/Activate", ReplyAction="http://tempuri.org/ICustomerService/ActivateResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfstring Activate(string marketId, string application, string languageName, string userName);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/ActivateCode", ReplyAction="http://tempuri.org/ICustomerService/ActivateCodeResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfstring ActivateCode(string hashCode);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/Deregister", ReplyAction="http://tempuri.org/ICustomerService/DeregisterResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfstring Deregister(
                string marketId, 
                string application, 
                string languageName, 
                string userName, 
                string password, 
                string cancellationReason);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/ResendActivation", ReplyAction="http://tempuri.org/ICustomerService/ResendActivationResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfboolean ResendActivation(
                string marketId, 
                string application, 
                string languageName, 
                string userName);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/GetCustomerData", ReplyAction="http://tempuri.org/ICustomerService/GetCustomerDataResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerInfonCZiWXy0 GetCustomerData(
                string marketId, 
                string application, 
                string languageName, 
                string userName);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/GetPaymentTypeRegistrationURL", ReplyAction="http://tempuri.org/ICustomerService/GetPaymentTypeRegistrationURLResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerRgstrInfonCZiWXy0 GetPaymentTypeRegistrationURL(
                string marketId, 
                string application, 
                int paymentMethodId, 
                bool oneTimePayment, 
                System.Nullable<int> customerId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/DeregisterTemporaryCustomers", ReplyAction="http://tempuri.org/ICustomerService/DeregisterTemporaryCustomersResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfstring DeregisterTemporaryCustomers(string application);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/GetAddressBook", ReplyAction="http://tempuri.org/ICustomerService/GetAddressBookResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfAddressBookEntrynCZiWXy0 GetAddressBook(
                string marketId, 
                string application, 
                string userName);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/GetAddressDefault", ReplyAction="http://tempuri.org/ICustomerService/GetAddressDefaultResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfAddressBookEntrynCZiWXy0 GetAddressDefault(
                string marketId, 
                string application, 
                string userName);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/UpdateAddressBook", ReplyAction="http://tempuri.org/ICustomerService/UpdateAddressBookResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfstring UpdateAddressBook(
                string marketId, 
                string application, 
                string userName, 
                RemoteOrderInterface.Customer.Contracts.AddressBookEntry[] addresses);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/AddAddress", ReplyAction="http://tempuri.org/ICustomerService/AddAddressResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfstring AddAddress(
                string marketId, 
                string application, 
                string userName, 
                RemoteOrderInterface.Customer.Contracts.AddressBookEntry addressBookEntry);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/RemoveAddress", ReplyAction="http://tempuri.org/ICustomerService/RemoveAddressResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfstring RemoveAddress(
                string marketId, 
                string application, 
                string userName, 
                int addressType);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/AddFavorite", ReplyAction="http://tempuri.org/ICustomerService/AddFavoriteResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteDatanCZiWXy0 AddFavorite(
                string marketId, 
                string application, 
                string userName, 
                RemoteOrderInterface.Customer.Contracts.CustomerFavoriteData[] favorites, 
                bool ignoreErrors);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/RenameFavorite", ReplyAction="http://tempuri.org/ICustomerService/RenameFavoriteResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteDatanCZiWXy0 RenameFavorite(
                string marketId, 
                string application, 
                string userName, 
                RemoteOrderInterface.Customer.Contracts.CustomerFavoriteData favorite);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/DeleteFavorite", ReplyAction="http://tempuri.org/ICustomerService/DeleteFavoriteResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteDatanCZiWXy0 DeleteFavorite(
                string marketId, 
                string application, 
                string userName, 
                int[] favoriteIds);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/GetFavorites", ReplyAction="http://tempuri.org/ICustomerService/GetFavoritesResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteDatanCZiWXy0 GetFavorites(
                string marketId, 
                string application, 
                string userName);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/AddMyLocation", ReplyAction="http://tempuri.org/ICustomerService/AddMyLocationResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerMyLocationDatanCZiWXy0 AddMyLocation(
                string marketId, 
                string application, 
                string userName, 
                RemoteOrderInterface.Customer.Contracts.CustomerMyLocationData myLocation);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/RenameMyLocation", ReplyAction="http://tempuri.org/ICustomerService/RenameMyLocationResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerMyLocationDatanCZiWXy0 RenameMyLocation(
                string marketId, 
                string application, 
                string userName, 
                RemoteOrderInterface.Customer.Contracts.CustomerMyLocationData myLocation);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/DeleteMyLocation", ReplyAction="http://tempuri.org/ICustomerService/DeleteMyLocationResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerMyLocationDatanCZiWXy0 DeleteMyLocation(
                string marketId, 
                string application, 
                string userName, 
                int[] locationIds);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/AddFavoriteLocations", ReplyAction="http://tempuri.org/ICustomerService/AddFavoriteLocationsResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteLocationnCZiWXy0 AddFavoriteLocations(
                string marketId, 
                string application, 
                string userName, 
                RemoteOrderInterface.Customer.Contracts.CustomerFavoriteLocation[] locations, 
                bool ignoreErrors);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/RenameFavoriteLocations", ReplyAction="http://tempuri.org/ICustomerService/RenameFavoriteLocationsResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteLocationnCZiWXy0 RenameFavoriteLocations(
                string marketId, 
                string application, 
                string userName, 
                RemoteOrderInterface.Customer.Contracts.CustomerFavoriteLocation[] locations);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/DeleteFavoriteLocations", ReplyAction="http://tempuri.org/ICustomerService/DeleteFavoriteLocationsResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteLocationnCZiWXy0 DeleteFavoriteLocations(
                string marketId, 
                string application, 
                string userName, 
                int[] locationIds);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/GetFavoriteLocations", ReplyAction="http://tempuri.org/ICustomerService/GetFavoriteLocationsResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteLocationnCZiWXy0 GetFavoriteLocations(
                string marketId, 
                string application, 
                string userName);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/AddRecentOrder", ReplyAction="http://tempuri.org/ICustomerService/AddRecentOrderResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerRecentOrderDatanCZiWXy0 AddRecentOrder(
                string marketId, 
                string application, 
                string userName, 
                RemoteOrderInterface.Customer.Contracts.CustomerRecentOrderData[] recentOrders, 
                bool ignoreErrors);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerService/GetRecentOrders", ReplyAction="http://tempuri.org/ICustomerService/GetRecentOrdersResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerRecentOrderDatanCZiWXy0 GetRecentOrders(
                string marketId, 
                string application, 
                string userName, 
                int numberOfRecents);
}
