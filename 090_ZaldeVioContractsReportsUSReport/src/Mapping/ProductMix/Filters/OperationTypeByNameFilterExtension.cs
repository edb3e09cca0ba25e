/*
 * Extension that restricts an operation-type chain to the listed types, for example
 * WhereTypeNameIn(OperationTypes.SALE, OperationTypes.REFUND).
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters
{
    public static class OperationTypeByNameFilterExtension
    {
        public static IOperationTypeMap WhereTypeNameIn(this IOperationTypeMap mapper, params OperationType[] operationTypes)
        {
            return new OperationTypeByNameFilter(mapper, operationTypes);
        }
    }
}
