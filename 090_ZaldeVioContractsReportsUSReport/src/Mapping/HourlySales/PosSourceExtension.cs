/*
 * Lets an IPosSource continue the chain with .Pos(), wrapping it in a PosMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales {

  public static class PosSourceExtension {

    public static IPosMap Pos(this IPosSource mapper) {
      return new PosMapper(mapper);
    }
  }
}
