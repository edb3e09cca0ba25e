/*
 * Adds .Pos() to IPosInfoSource; the receiver type decides whether this or the hourly sales Pos()
 * applies.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.PosList {

  public static class PosInfoSourceExtension {

    public static IPosInfoMap Pos(this IPosInfoSource mapper) {
      return new PosInfoMapper(mapper);
    }
  }
}
