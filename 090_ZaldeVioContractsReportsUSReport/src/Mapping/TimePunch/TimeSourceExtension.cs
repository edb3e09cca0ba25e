/*
 * Fluent step from a time source to a new TimeMapper over it.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch
{
    public static class TimeSourceExtension
    {
        public static ITimeMap Time(this ITimeSource mapper)
        {
            return new TimeMapper(mapper);
        }
    }
}
