/*
 * Lets an IOrdersSource continue the chain with .Orders(), wrapping it in an OrdersMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.OpenOrders {

  public static class OrdersSourceExtension {

    public static IOrdersMap Orders(this IOrdersSource mapper) {
      return new OrdersMapper(mapper);
    }
  }
}
