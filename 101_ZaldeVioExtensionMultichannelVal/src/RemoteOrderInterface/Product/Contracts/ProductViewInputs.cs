// The product view inputs that ProductViewInput and ProductViewBaseInput name (svcutil output missing from this part).
namespace RemoteOrderInterface.Product.Contracts
{
    using System.Runtime.Serialization;

    [DataContract(Name = "ProductViewChoiceInput", Namespace = "http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Product.Contracts")]
    public partial class ProductViewChoiceInput : ProductViewBaseInput { }

    [DataContract(Name = "ProductViewComponentInput", Namespace = "http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Product.Contracts")]
    public partial class ProductViewComponentInput : ProductViewInput { }

    [DataContract(Name = "ProductViewCustomizationInput", Namespace = "http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Product.Contracts")]
    public partial class ProductViewCustomizationInput : ProductViewBaseInput { }
}
