/*
 * Starts the hourly sales chain: the context-backed Map fetches the HOURLYSALES data from the
 * compose context and exposes it as a one-element sequence.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales {

  public class HourlySalesRootMapper : ContextMapper, IHourlySalesRootMap {

    #region Constructor

    public HourlySalesRootMapper(ComposeContext context) : base(context) {
    }

    #endregion

    #region Methods For IMapper
    #region Methods For ElementMapper

    protected override IEnumerable<XElement> Map(ComposeContext context) {
      XElement element = context.GetData(RequestDataType.HOURLYSALES);
      // Yields exactly one item, whatever GetData returns, so later mappers always start from a
      // single root.
      yield return element;
    }

    #endregion
    #endregion
  }
}
