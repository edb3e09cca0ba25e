/*
 * Holds two links of the open orders chain. OpenOrdersMapper fetches the OPENORDERS data from the
 * compose context as the single root element, and OrdersMapper then takes the Orders children of
 * whatever elements its source supplies.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.OpenOrders {
  public class OpenOrdersMapper : ContextMapper, IOpenOrdersRootMap {

    #region Constructor

    public OpenOrdersMapper(ComposeContext context)
      : base(context) {
    }
    #endregion

    #region Methods For IMapper
    #region Methods For ElementMapper

    protected override IEnumerable<XElement> Map(ComposeContext context) {
      XElement element = context.GetData(RequestDataType.OPENORDERS);
      // One item is yielded per enumeration, even if the lookup found nothing.
      yield return element;
    }
    #endregion
    #endregion
  }

  /// <summary>
  /// It also implements IViewMap, so an OrdersMapper can be passed where a view map is expected.
  /// </summary>
  public class OrdersMapper : ElementMapper, IOrdersMap, IViewMap {

    #region Constructor

    public OrdersMapper(IOrdersSource context)
      : base(context) {
    }

    #endregion

    protected override IEnumerable<XElement> Map(IMapper context) {
      return context.GetElements().Elements("Orders");
    }
  }
}
