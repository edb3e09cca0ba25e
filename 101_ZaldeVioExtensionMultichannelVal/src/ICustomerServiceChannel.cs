// The client channel svcutil writes beside ICustomerService (missing from this part's generated code).
public interface ICustomerServiceChannel : ICustomerService, System.ServiceModel.IClientChannel
{
}
