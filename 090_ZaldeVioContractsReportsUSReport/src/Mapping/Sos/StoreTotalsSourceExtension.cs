/*
 * Lets an IStoreTotalsSource continue the chain with .StoreTotals(), which wraps the source in a
 * new StoreTotalsMapper each time it is called.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos {

  public static class StoreTotalsSourceExtension {

    #region Extension
    public static IStoreTotalsMap StoreTotals(this IStoreTotalsSource mapper) {
      return new StoreTotalsMapper(mapper);
    }
    #endregion
  }
}
