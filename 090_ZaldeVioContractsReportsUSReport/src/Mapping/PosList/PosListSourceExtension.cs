/*
 * Lets an IPosListSource continue the chain with .PosList(), wrapping it in a PosListMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.PosList {

  public static class PosListSourceExtension {

    public static IPosListMap PosList(this IPosListSource mapper) {
      return new PosListMapper(mapper);
    }

  }
}
