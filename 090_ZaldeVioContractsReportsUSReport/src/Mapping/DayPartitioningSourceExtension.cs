/*
 * Fluent step from a day-partitioning source to a new DayPartitioningMapper over it.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public static class DayPartitioningSourceExtension
    {
        public static IDayPartitioningMap DayPartitioning(this IDayPartitioningSource mapper)
        {
            return new DayPartitioningMapper(mapper);
        }
    }
}
