/*
 * Lets an IServiceTimeSource continue the chain with .ServiceTime(), wrapping it in a
 * ServiceTimeMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos {

  public static class ServiceTimeSourceExtension {
    public static IServiceTimeMap ServiceTime(this IServiceTimeSource mapper) {
      return new ServiceTimeMapper(mapper);
    }
  }

}
