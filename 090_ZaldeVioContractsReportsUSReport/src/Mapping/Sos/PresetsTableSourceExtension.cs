/*
 * Lets an IPresetsTableSource continue the chain with .PresetsTable(), which wraps the source in a
 * new PresetsTableMapper each time it is called.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos {

  public static class PresetsTableSourceExtension {

    #region Extension

    public static IPresetsTableMap PresetsTable(this IPresetsTableSource mapper) {
      return new PresetsTableMapper(mapper);
    }

    #endregion
  }
}
