
/*
 * Holds receipt totals with the donation taken out of TotalAmount at construction: totalAmount
 * 10.00 and donationAmount 1.00 give TotalAmount 9.00 and DonationAmount 1.00.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public struct Total
    {
        public Total(
            decimal totalAmount,
            decimal tax,
            decimal grossAmount,
            decimal donationAmount)
        {
            TotalAmount = totalAmount - donationAmount;
            DonationAmount = donationAmount;
            Tax = tax;
            GrossAmount = grossAmount;
        }

        public decimal TotalAmount { get;  }
        public decimal Tax { get; }
        public decimal GrossAmount { get; }

        public decimal DonationAmount { get;  }
    }
}
