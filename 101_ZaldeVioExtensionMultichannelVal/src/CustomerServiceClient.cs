using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;
using RemoteOrderInterface.Customer.Contracts;
using RemoteOrderInterface.Payment.Contracts;
using RemoteOrderInterface.Common.CustomClasses;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[System.Runtime.Serialization.DataContractAttribute(Name="CustomerAccountData", Namespace="")]
public partial class CustomerAccountData : object, System.Runtime.Serialization.IExtensibleDataObject {
    
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
    
    private string AccountIDField;
    
    private int CustomerPaymentMethodIdField;
    
    private bool IsPreferredField;
    
    private bool IsValidField;
    
    private string NickNameField;
    
    private int PaymentMethodIdField;
    
    private int PaymentSchemaIDField;
    
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
        get {
            return this.extensionDataField;
        }
        set {
            this.extensionDataField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string AccountID {
        get {
            return this.AccountIDField;
        }
        set {
            this.AccountIDField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public int CustomerPaymentMethodId {
        get {
            return this.CustomerPaymentMethodIdField;
        }
        set {
            this.CustomerPaymentMethodIdField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public bool IsPreferred {
        get {
            return this.IsPreferredField;
        }
        set {
            this.IsPreferredField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public bool IsValid {
        get {
            return this.IsValidField;
        }
        set {
            this.IsValidField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string NickName {
        get {
            return this.NickNameField;
        }
        set {
            this.NickNameField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public int PaymentMethodId {
        get {
            return this.PaymentMethodIdField;
        }
        set {
            this.PaymentMethodIdField = value;
        }
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
    public int PaymentSchemaID {
        get {
            return this.PaymentSchemaIDField;
        }
        set {
            this.PaymentSchemaIDField = value;
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public partial class CustomerServiceClient : System.ServiceModel.ClientBase<ICustomerService>, ICustomerService {
    
    public CustomerServiceClient() {
    }
    
    public CustomerServiceClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public CustomerServiceClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public CustomerServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public CustomerServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfstring Register(string marketId, string languageName, string userName, string password, string firstName, string lastName, string nickName, string mobileNumber, string emailAddress, byte preferredNotification, bool receivePromotions, string application, System.Nullable<int> gender, System.Nullable<int> customerId, CustomerAccountData[] accountItems, RemoteOrderInterface.Customer.Contracts.CustomerCardData[] cardItems, System.Nullable<int> yearOfBirth, System.Nullable<byte> monthOfBirth, System.Nullable<byte> dayOfBirth, System.Nullable<int> ethnicity, bool isActive, bool isPrivacyPolicyAccepted) {
        return base.Channel.Register(marketId, languageName, userName, password, firstName, lastName, nickName, mobileNumber, emailAddress, preferredNotification, receivePromotions, application, gender, customerId, accountItems, cardItems, yearOfBirth, monthOfBirth, dayOfBirth, ethnicity, isActive, isPrivacyPolicyAccepted);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfstring KeepAlive(string marketId, string application, string userName) {
        return base.Channel.KeepAlive(marketId, application, userName);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerInfonCZiWXy0 Update(string marketId, string languageName, string userName, string newUserName, string password, string firstName, string lastName, string nickName, string mobileNumber, string emailAddress, byte preferredNotification, bool receivePromotions, string application, System.Nullable<int> gender, System.Nullable<int> yearOfBirth, System.Nullable<byte> monthOfBirth, System.Nullable<byte> dayOfBirth, System.Nullable<int> ethnicity, CustomerAccountData[] accountItems, RemoteOrderInterface.Customer.Contracts.CustomerCardData[] cardItems, bool isPrivacyPolicyAccepted) {
        return base.Channel.Update(marketId, languageName, userName, newUserName, password, firstName, lastName, nickName, mobileNumber, emailAddress, preferredNotification, receivePromotions, application, gender, yearOfBirth, monthOfBirth, dayOfBirth, ethnicity, accountItems, cardItems, isPrivacyPolicyAccepted);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerInfonCZiWXy0 UpdatePayment(string marketId, string languageName, string userName, CustomerAccountData[] accountItems, RemoteOrderInterface.Customer.Contracts.CustomerCardData[] cardItems, string application) {
        return base.Channel.UpdatePayment(marketId, languageName, userName, accountItems, cardItems, application);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerInfonCZiWXy0 Authenticate(string marketId, string application, string languageName, string userName, string password, string newPassword) {
        return base.Channel.Authenticate(marketId, application, languageName, userName, password, newPassword);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfstring ResetPassword(string marketId, string application, string languageName, string userName) {
        return base.Channel.ResetPassword(marketId, application, languageName, userName);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfstring ChangePassword(string marketId, string application, string languageName, string userName, string password, string newPassword) {
        return base.Channel.ChangePassword(marketId, application, languageName, userName, password, newPassword);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfstring Activate(string marketId, string application, string languageName, string userName) {
        return base.Channel.Activate(marketId, application, languageName, userName);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfstring ActivateCode(string hashCode) {
        return base.Channel.ActivateCode(hashCode);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfstring Deregister(string marketId, string application, string languageName, string userName, string password, string cancellationReason) {
        return base.Channel.Deregister(marketId, application, languageName, userName, password, cancellationReason);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfboolean ResendActivation(string marketId, string application, string languageName, string userName) {
        return base.Channel.ResendActivation(marketId, application, languageName, userName);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerInfonCZiWXy0 GetCustomerData(string marketId, string application, string languageName, string userName) {
        return base.Channel.GetCustomerData(marketId, application, languageName, userName);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerRgstrInfonCZiWXy0 GetPaymentTypeRegistrationURL(string marketId, string application, int paymentMethodId, bool oneTimePayment, System.Nullable<int> customerId) {
        return base.Channel.GetPaymentTypeRegistrationURL(marketId, application, paymentMethodId, oneTimePayment, customerId);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfstring DeregisterTemporaryCustomers(string application) {
        return base.Channel.DeregisterTemporaryCustomers(application);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfAddressBookEntrynCZiWXy0 GetAddressBook(string marketId, string application, string userName) {
        return base.Channel.GetAddressBook(marketId, application, userName);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfAddressBookEntrynCZiWXy0 GetAddressDefault(string marketId, string application, string userName) {
        return base.Channel.GetAddressDefault(marketId, application, userName);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfstring UpdateAddressBook(string marketId, string application, string userName, RemoteOrderInterface.Customer.Contracts.AddressBookEntry[] addresses) {
        return base.Channel.UpdateAddressBook(marketId, application, userName, addresses);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfstring AddAddress(string marketId, string application, string userName, RemoteOrderInterface.Customer.Contracts.AddressBookEntry addressBookEntry) {
        return base.Channel.AddAddress(marketId, application, userName, addressBookEntry);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfstring RemoveAddress(string marketId, string application, string userName, int addressType) {
        return base.Channel.RemoveAddress(marketId, application, userName, addressType);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteDatanCZiWXy0 AddFavorite(string marketId, string application, string userName, RemoteOrderInterface.Customer.Contracts.CustomerFavoriteData[] favorites, bool ignoreErrors) {
        return base.Channel.AddFavorite(marketId, application, userName, favorites, ignoreErrors);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteDatanCZiWXy0 RenameFavorite(string marketId, string application, string userName, RemoteOrderInterface.Customer.Contracts.CustomerFavoriteData favorite) {
        return base.Channel.RenameFavorite(marketId, application, userName, favorite);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteDatanCZiWXy0 DeleteFavorite(string marketId, string application, string userName, int[] favoriteIds) {
        return base.Channel.DeleteFavorite(marketId, application, userName, favoriteIds);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteDatanCZiWXy0 GetFavorites(string marketId, string application, string userName) {
        return base.Channel.GetFavorites(marketId, application, userName);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerMyLocationDatanCZiWXy0 AddMyLocation(string marketId, string application, string userName, RemoteOrderInterface.Customer.Contracts.CustomerMyLocationData myLocation) {
        return base.Channel.AddMyLocation(marketId, application, userName, myLocation);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerMyLocationDatanCZiWXy0 RenameMyLocation(string marketId, string application, string userName, RemoteOrderInterface.Customer.Contracts.CustomerMyLocationData myLocation) {
        return base.Channel.RenameMyLocation(marketId, application, userName, myLocation);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerMyLocationDatanCZiWXy0 DeleteMyLocation(string marketId, string application, string userName, int[] locationIds) {
        return base.Channel.DeleteMyLocation(marketId, application, userName, locationIds);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteLocationnCZiWXy0 AddFavoriteLocations(string marketId, string application, string userName, RemoteOrderInterface.Customer.Contracts.CustomerFavoriteLocation[] locations, bool ignoreErrors) {
        return base.Channel.AddFavoriteLocations(marketId, application, userName, locations, ignoreErrors);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteLocationnCZiWXy0 RenameFavoriteLocations(string marketId, string application, string userName, RemoteOrderInterface.Customer.Contracts.CustomerFavoriteLocation[] locations) {
        return base.Channel.RenameFavoriteLocations(marketId, application, userName, locations);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteLocationnCZiWXy0 DeleteFavoriteLocations(string marketId, string application, string userName, int[] locationIds) {
        return base.Channel.DeleteFavoriteLocations(marketId, application, userName, locationIds);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerFavoriteLocationnCZiWXy0 GetFavoriteLocations(string marketId, string application, string userName) {
        return base.Channel.GetFavoriteLocations(marketId, application, userName);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerRecentOrderDatanCZiWXy0 AddRecentOrder(string marketId, string application, string userName, RemoteOrderInterface.Customer.Contracts.CustomerRecentOrderData[] recentOrders, bool ignoreErrors) {
        return base.Channel.AddRecentOrder(marketId, application, userName, recentOrders, ignoreErrors);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfCustomerRecentOrderDatanCZiWXy0 GetRecentOrders(string marketId, string application, string userName, int numberOfRecents) {
        return base.Channel.GetRecentOrders(marketId, application, userName, numberOfRecents);
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public partial class CustomerServiceAWBClient : System.ServiceModel.ClientBase<ICustomerServiceAWB>, ICustomerServiceAWB {
    
    public CustomerServiceAWBClient() {
    }
    
    public CustomerServiceAWBClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public CustomerServiceAWBClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public CustomerServiceAWBClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public CustomerServiceAWBClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerContainernCZiWXy0 ReadCustomerByCustomerID(int customerID) {
        return base.Channel.ReadCustomerByCustomerID(customerID);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerSearchResultContainernCZiWXy0 ReadCustomersByLookupCriteria(RemoteOrderInterface.Customer.Contracts.LookupCriteria lookupCriteria, int expectedRows) {
        return base.Channel.ReadCustomersByLookupCriteria(lookupCriteria, expectedRows);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerContainernCZiWXy0 ApplyCustomerChanges(System.Nullable<int> customerID, RemoteOrderInterface.Customer.Contracts.CustomerContainer changes) {
        return base.Channel.ApplyCustomerChanges(customerID, changes);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfComplaintSearchResultnCZiWXy0 ReadComplaintByLookupCritertia(RemoteOrderInterface.Customer.Contracts.ComplaintLookupCriteria lookupCriteria) {
        return base.Channel.ReadComplaintByLookupCritertia(lookupCriteria);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfCreateComplaintResultnCZiWXy0 CreateComplaint(System.Nullable<int> customerID, string customerName, string phoneNumber, System.Nullable<int> packageID, string displayPackageID, int complaintTypeID, int complaintCategoryId, int complaintResolutionID, int userId, int marketID) {
        return base.Channel.CreateComplaint(customerID, customerName, phoneNumber, packageID, displayPackageID, complaintTypeID, complaintCategoryId, complaintResolutionID, userId, marketID);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfdateTime UpdateComplaint(System.Nullable<int> complaintID, string displayPackageID, System.Nullable<int> complaintStatusID, System.Nullable<int> complaintTypeID, System.Nullable<int> complaintCategoryID, System.Nullable<int> complaintResolutionID, System.DateTime oldLastModification, System.Nullable<int> userID, int marketID) {
        return base.Channel.UpdateComplaint(complaintID, displayPackageID, complaintStatusID, complaintTypeID, complaintCategoryID, complaintResolutionID, oldLastModification, userID, marketID);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfNullableOfdateTime5F2dSckg CreateComplaintRemark(int complaintID, string remark, int userId) {
        return base.Channel.CreateComplaintRemark(complaintID, remark, userId);
    }
    
    public RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfComplaintRemarkSearchResultnCZiWXy0 ReadComplaintRemarksByComplaintID(int complaintID) {
        return base.Channel.ReadComplaintRemarksByComplaintID(complaintID);
    }
}
