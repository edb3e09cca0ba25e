/*
 * Reports the gift certificate tender by passing GIFT_CERT to the shared Tender base.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class GiftCertificates : Tender
    {
        public GiftCertificates(ITenderMap mapper) : base(mapper, TenderType.GIFT_CERT)
        {
        }
    }
}
