namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Exceptions
{
    using System.Runtime.Serialization;
    using OffersServer.ServiceModel.Exceptions;

    // The offer and loyalty-card faults that IOffersService names and 176 (OffersServer.ServiceModel) lacks;
    // the other faults and OffersServiceFault/ErrorCode are 176's.
    [DataContract]
    public class AlreadyRedeemedOfferIdFault : OffersServiceFault
    {
    }

    [DataContract]
    public class InvalidLoyaltyCardFault : OffersServiceFault
    {
    }

    [DataContract]
    public class InactiveLoyaltyCardFault : OffersServiceFault
    {
    }

    [DataContract]
    public class InvalidRewardFault : OffersServiceFault
    {
    }
}
