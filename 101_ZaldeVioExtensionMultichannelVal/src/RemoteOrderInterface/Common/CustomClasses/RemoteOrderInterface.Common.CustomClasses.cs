// The result wrappers of the Remote Order Interface customer service (svcutil output missing from this part):
// a result code (1 = success) and the data. Only the two the provider reads carry their members.
namespace RemoteOrderInterface.Common.CustomClasses
{
    using System.Runtime.Serialization;

    [DataContract(Name = "ResultOfCustomerInfonCZiWXy0", Namespace = "http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Common.CustomClasses")]
    public partial class ResultOfCustomerInfonCZiWXy0
    {
        [DataMember] public int ResultCode { get; set; }
        [DataMember] public RemoteOrderInterface.Customer.CustomerInfo Data { get; set; }
    }

    [DataContract(Name = "ResultOfArrayOfCustomerFavoriteDatanCZiWXy0", Namespace = "http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Common.CustomClasses")]
    public partial class ResultOfArrayOfCustomerFavoriteDatanCZiWXy0
    {
        [DataMember] public int ResultCode { get; set; }
        [DataMember] public RemoteOrderInterface.Customer.Contracts.CustomerFavoriteData[] Data { get; set; }
    }

    [DataContract] public partial class ResultOfstring { }
    [DataContract] public partial class ResultOfboolean { }
    [DataContract] public partial class ResultOfdateTime { }
    [DataContract] public partial class ResultOfNullableOfdateTime5F2dSckg { }
    [DataContract] public partial class ResultOfAddressBookEntrynCZiWXy0 { }
    [DataContract] public partial class ResultOfArrayOfAddressBookEntrynCZiWXy0 { }
    [DataContract] public partial class ResultOfArrayOfComplaintRemarkSearchResultnCZiWXy0 { }
    [DataContract] public partial class ResultOfArrayOfComplaintSearchResultnCZiWXy0 { }
    [DataContract] public partial class ResultOfArrayOfCustomerFavoriteLocationnCZiWXy0 { }
    [DataContract] public partial class ResultOfArrayOfCustomerMyLocationDatanCZiWXy0 { }
    [DataContract] public partial class ResultOfArrayOfCustomerRecentOrderDatanCZiWXy0 { }
    [DataContract] public partial class ResultOfCreateComplaintResultnCZiWXy0 { }
    [DataContract] public partial class ResultOfCustomerContainernCZiWXy0 { }
    [DataContract] public partial class ResultOfCustomerRgstrInfonCZiWXy0 { }
    [DataContract] public partial class ResultOfCustomerSearchResultContainernCZiWXy0 { }
}
