namespace CYVATRA.Shared.Enums {
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="MDSDTOChangeState", Namespace="http://schemas.datacontract.org/2004/07/CYVATRA.Shared.Enums")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum MDSDTOChangeState : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unchanged = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Added = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Changed = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Deleted = 3,
    }
}


[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="ICustomerServiceAWB")]
public interface ICustomerServiceAWB {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerServiceAWB/ReadCustomerByCustomerID", ReplyAction="http://tempuri.org/ICustomerServiceAWB/ReadCustomerByCustomerIDResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerContainernCZiWXy0 ReadCustomerByCustomerID(
                int customerID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerServiceAWB/ReadCustomersByLookupCriteria", ReplyAction="http://tempuri.org/ICustomerServiceAWB/ReadCustomersByLookupCriteriaResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerSearchResultContainernCZiWXy0 ReadCustomersByLookupCriteria(
                RemoteOrderInterface.Customer.Contracts.LookupCriteria lookupCriteria, 
                int expectedRows);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerServiceAWB/ApplyCustomerChanges", ReplyAction="http://tempuri.org/ICustomerServiceAWB/ApplyCustomerChangesResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfCustomerContainernCZiWXy0 ApplyCustomerChanges(
                System.Nullable<int> customerID, 
                RemoteOrderInterface.Customer.Contracts.CustomerContainer changes);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerServiceAWB/ReadComplaintByLookupCritertia", ReplyAction="http://tempuri.org/ICustomerServiceAWB/ReadComplaintByLookupCritertiaResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfComplaintSearchResultnCZiWXy0 ReadComplaintByLookupCritertia(
                RemoteOrderInterface.Customer.Contracts.ComplaintLookupCriteria lookupCriteria);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerServiceAWB/CreateComplaint", ReplyAction="http://tempuri.org/ICustomerServiceAWB/CreateComplaintResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfCreateComplaintResultnCZiWXy0 CreateComplaint(
                System.Nullable<int> customerID, 
                string customerName, 
                string phoneNumber, 
                System.Nullable<int> packageID, 
                string displayPackageID, 
                int complaintTypeID, 
                int complaintCategoryId, 
                int complaintResolutionID, 
                int userId, 
                int marketID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerServiceAWB/UpdateComplaint", ReplyAction="http://tempuri.org/ICustomerServiceAWB/UpdateComplaintResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfdateTime UpdateComplaint(
                System.Nullable<int> complaintID, 
                string displayPackageID, 
                System.Nullable<int> complaintStatusID, 
                System.Nullable<int> complaintTypeID, 
                System.Nullable<int> complaintCategoryID, 
                System.Nullable<int> complaintResolutionID, 
                System.DateTime oldLastModification, 
                System.Nullable<int> userID, 
                int marketID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerServiceAWB/CreateComplaintRemark", ReplyAction="http://tempuri.org/ICustomerServiceAWB/CreateComplaintRemarkResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfNullableOfdateTime5F2dSckg CreateComplaintRemark(
                int complaintID, 
                string remark, 
                int userId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICustomerServiceAWB/ReadComplaintRemarksByComplaintID", ReplyAction="http://tempuri.org/ICustomerServiceAWB/ReadComplaintRemarksByComplaintIDResponse")]
    RemoteOrderInterface.Common.CustomClasses.ResultOfArrayOfComplaintRemarkSearchResultnCZiWXy0 ReadComplaintRemarksByComplaintID(
                int complaintID);
}
