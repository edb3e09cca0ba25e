/*
 * Lets an IPodSource continue the chain with .Pod(), wrapping it in a PodMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales {

  public static class PodSourceExtension {

    public static IPodMap Pod(this IPodSource mapper) {
      return new PodMapper(mapper);
    }
  }
}
