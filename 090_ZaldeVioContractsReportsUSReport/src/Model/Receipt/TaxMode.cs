/*
 * Receipt tax modes, numbered implicitly from Tax at 0 to Undefined at 3.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public enum TaxMode
    {
        Tax,
        NoTax,
        Exempt,
        Undefined
    }
}
