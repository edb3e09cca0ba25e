/*
 * Holds a Quantity equal to the cash totals TC reducer value minus the discard reducer value, so
 * 120 and 5 give 115.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    public struct NumberOfTCs
    {
        public int Quantity { get; set; }

        public NumberOfTCs(
            TotalTcReduce cashTotalsCashTc,
            TotalTcReduce qtdTCDiscard)
        {
            this.Quantity = cashTotalsCashTc.Value - qtdTCDiscard.Value;
        }
    }
}
