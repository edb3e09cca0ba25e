[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="http://www.hme.com", ConfigurationName="IAPIService")]
public interface IAPIService
{
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/GTBlink", ReplyAction="http://www.hme.com/IAPIService/GTBlinkResponse")]
    bool GTBlink(out string errorMessage, long guestTagSerialNumber);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/GTSetInactive", ReplyAction="http://www.hme.com/IAPIService/GTSetInactiveResponse")]
    bool GTSetInactive(out string errorMessage, long guestTagSerialNumber);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/GTGetAllActive", ReplyAction="http://www.hme.com/IAPIService/GTGetAllActiveResponse")]
    www.hme.com.GuestTagInfo[] GTGetAllActive();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/GTGet", ReplyAction="http://www.hme.com/IAPIService/GTGetResponse")]
    www.hme.com.GuestTagInfo GTGet(long guestTagSerialNumber);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/GTGetAll", ReplyAction="http://www.hme.com/IAPIService/GTGetAllResponse")]
    www.hme.com.GuestTagInfo[] GTGetAll();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/GTAdd", ReplyAction="http://www.hme.com/IAPIService/GTAddResponse")]
    bool GTAdd(out string errorMessage, long guestTagSerialNumber, string name, bool enabled);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/GTChange", ReplyAction="http://www.hme.com/IAPIService/GTChangeResponse")]
    bool GTChange(out string errorMessage, long guestTagSerialNumber, string name, bool enabled);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/GTDelete", ReplyAction="http://www.hme.com/IAPIService/GTDeleteResponse")]
    bool GTDelete(out string errorMessage, long guestTagSerialNumber);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/RTGetAll", ReplyAction="http://www.hme.com/IAPIService/RTGetAllResponse")]
    www.hme.com.ReferenceTagInfo[] RTGetAll();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/RTAdd", ReplyAction="http://www.hme.com/IAPIService/RTAddResponse")]
    bool RTAdd(out string errorMessage, long referenceTagSerialNumber, string name, bool enabled, short referenceTagTypeID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/RTChange", ReplyAction="http://www.hme.com/IAPIService/RTChangeResponse")]
    bool RTChange(out string errorMessage, long referenceTagSerialNumber, string name, bool enabled);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/RTDelete", ReplyAction="http://www.hme.com/IAPIService/RTDeleteResponse")]
    bool RTDelete(out string errorMessage, long referenceTagSerialNumber);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/RTTypeGetAll", ReplyAction="http://www.hme.com/IAPIService/RTTypeGetAllResponse")]
    www.hme.com.ReferenceTagTypeInfo[] RTTypeGetAll();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/RTResetBatteryCounts", ReplyAction="http://www.hme.com/IAPIService/RTResetBatteryCountsResponse")]
    void RTResetBatteryCounts(long referenceTagSerialNumber);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/SystemConfigurationGet", ReplyAction="http://www.hme.com/IAPIService/SystemConfigurationGetResponse")]
    www.hme.com.SystemConfigurationInfo SystemConfigurationGet();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://www.hme.com/IAPIService/SystemConfigurationReset", ReplyAction="http://www.hme.com/IAPIService/SystemConfigurationResetResponse")]
    void SystemConfigurationReset();
}
