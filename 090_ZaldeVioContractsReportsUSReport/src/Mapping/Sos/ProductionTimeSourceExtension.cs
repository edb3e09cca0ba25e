/*
 * Lets an IProductionTimeSource continue the chain with .ProductionTime(), wrapping it in a
 * ProductionTimeMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos {
  public static class ProductionTimeSourceExtension {

    public static IProductionTimeMap ProductionTime(this IProductionTimeSource mapper) {
      return new ProductionTimeMapper(mapper);
    }

  }

}
