/*
 * Selects the direct View children of each element from the source mapper; nested View elements
 * further down are not included.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.OpenOrders {
  public class ViewMapper : ElementMapper, IViewMap {

    #region Constructor

    public ViewMapper(IViewSource context) : base(context) {
    }

    #endregion

    #region Methods For ElementMapper

    protected override IEnumerable<XElement> Map(IMapper context) {
      return context.GetElements().Elements("View");
    }

    #endregion

  }
}
