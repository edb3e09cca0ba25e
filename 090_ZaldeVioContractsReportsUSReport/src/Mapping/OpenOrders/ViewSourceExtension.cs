/*
 * Lets an IViewSource continue the chain with .View(), wrapping it in a ViewMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.OpenOrders {

  public static class ViewSourceExtension {

    public static IViewMap View(this IViewSource mapper) {
      return new ViewMapper(mapper);
    }
  }
}
