/*
 * Four implicitly numbered subtypes, from TAX at 0 to NEVER_TAX at 3.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
    public enum OperationKindSubType
    {
        TAX,
        NO_TAX,
        TAX_EXEMPT,
        NEVER_TAX
    }
}
