/*
 * Immutable pairing of a receipt fee's description with its decimal amount, both fixed by the
 * constructor without any validation.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public struct Fee
    {
        public string Description { get; }

        public decimal Value { get; }

        public Fee(string description, decimal value)
        {
            Description = description;
            Value = value;
        }
    }
}
