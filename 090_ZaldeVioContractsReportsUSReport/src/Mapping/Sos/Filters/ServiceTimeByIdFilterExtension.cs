/*
 * Adds WhereIdIn to any IServiceTimeMap; the result is again an IServiceTimeMap, so several
 * filters can be stacked.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos.Filters {
  public static class ServiceTimeByIdFilterExtension {
    public static IServiceTimeMap WhereIdIn(this IServiceTimeMap mapper, params int[] ids) {
      return new ServiceTimeByIdFilter(mapper, ids);
    }
  }
}
