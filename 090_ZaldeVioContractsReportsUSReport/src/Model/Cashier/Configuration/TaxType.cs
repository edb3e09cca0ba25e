/*
 * Holds a tax id and rate plus its position in a tax chain. Rate reads as zero until SetOrder
 * assigns an order other than 32767, which is the initial value.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration
{
    public sealed class TaxType
    {
        private readonly decimal _rate;

        public TaxType(int id, decimal rate)
        {
            Id = id;
            _rate = rate;
            Order = 32767;
        }

        public int Id { get; }

        public decimal Rate => Order == 32767 ? 0M : _rate;

        public int Order { get; private set; }

        public void SetOrder(TaxChain taxChain)
        {
            Order = taxChain.GetTaxOrder(Id);
        }
    }
}
