// Data contracts of the Remote Order Interface customer service (svcutil output missing from this part); only the
// members the provider maps are written.
namespace RemoteOrderInterface.Customer
{
    using System.Runtime.Serialization;

    // Kept out of RemoteOrderInterface.Customer.Contracts: its callers also see the Multichannel CustomerInfo.
    [DataContract(Name = "CustomerInfo", Namespace = "http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Customer.Contracts")]
    public partial class CustomerInfo
    {
        [DataMember] public int CustomerID { get; set; }
        [DataMember] public string FirstName { get; set; }
        [DataMember] public int? Gender { get; set; }
        [DataMember] public string LastName { get; set; }
        [DataMember] public string MiddleName { get; set; }
        [DataMember] public string NickName { get; set; }
        [DataMember] public byte? MonthOfBirth { get; set; }
        [DataMember] public int? YearOfBirth { get; set; }
        [DataMember] public string PreferredLanguage { get; set; }
        [DataMember] public string Title { get; set; }
    }
}

namespace RemoteOrderInterface.Customer.Contracts
{
    using System.Runtime.Serialization;

    [DataContract(Name = "CustomerFavoriteData", Namespace = "http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Customer.Contracts")]
    public partial class CustomerFavoriteData
    {
        [DataMember] public int FavoriteID { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public RemoteOrderInterface.Product.Contracts.ProductViewInput[] Data { get; set; }
    }

    [DataContract] public partial class CustomerCardData { }
    [DataContract] public partial class CustomerMyLocationData { }
    [DataContract] public partial class CustomerFavoriteLocation { }
    [DataContract] public partial class CustomerRecentOrderData { }
    [DataContract] public partial class AddressBookEntry { }
    [DataContract] public partial class LookupCriteria { }
    [DataContract] public partial class CustomerContainer { }
    [DataContract] public partial class ComplaintLookupCriteria { }
}
