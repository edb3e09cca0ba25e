/*
 * Immutable pair of an integer quantity and a decimal amount, with no checks on either.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public struct Item
    {
        public Item(int quantity, decimal amount)
        {
            Quantity = quantity;
            Amount = amount;
        }

        public int Quantity { get; }

        public decimal Amount { get; }
    }
}
