namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common
{
    /// <summary>
    /// Transaction count with net and tax amounts of eat-in or take-out sales.
    /// </summary>
    public struct EatInTakeOut
    {
        public EatInTakeOut(int quantity, decimal netAmount, decimal taxAmount)
        {
            Quantity = quantity;
            NetAmount = netAmount;
            TaxAmount = taxAmount;
        }

        public int Quantity { get; }

        public decimal NetAmount { get; }

        public decimal TaxAmount { get; }
    }
}
