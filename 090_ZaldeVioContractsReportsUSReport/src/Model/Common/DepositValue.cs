namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common
{
    /// <summary>
    /// Deposit tax and amount pair.
    /// </summary>
    public struct DepositValue
    {
        public DepositValue(decimal tax, decimal amount)
        {
            Tax = tax;
            Amount = amount;
        }

        public decimal Tax { get; }

        public decimal Amount { get; }
    }
}
