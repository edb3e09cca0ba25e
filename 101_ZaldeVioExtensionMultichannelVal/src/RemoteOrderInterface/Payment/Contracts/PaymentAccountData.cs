// The account payment method that PaymentMethodData names as a known type (svcutil output missing from this part).
namespace RemoteOrderInterface.Payment.Contracts
{
    [System.Runtime.Serialization.DataContract(Name = "PaymentAccountData", Namespace = "http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Payment.Contracts")]
    public partial class PaymentAccountData : PaymentMethodData { }
}
