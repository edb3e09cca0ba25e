/*
 * Fluent step from an operation-type source to a new OperationTypeMapper over it.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public static class OperationTypeSourceExtension
    {
        public static IOperationTypeMap OperationType(this IOperationTypeSource mapper)
        {
            return new OperationTypeMapper(mapper);
        }
    }
}
