/*
 * Reports the gift book tender by passing the GIFT_BOOK type to the shared Tender base.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class GiftBooks : Tender
    {
        public GiftBooks(ITenderMap mapper) : base(mapper, TenderType.GIFT_BOOK)
        {
        }
    }
}
