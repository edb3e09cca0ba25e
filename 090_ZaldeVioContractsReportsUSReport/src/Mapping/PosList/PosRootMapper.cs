/*
 * Starts the POS list chain by fetching the WAY_GetPosList data from the compose context and
 * exposing that element itself as the single root.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.PosList {

  public class PosRootMapper : ContextMapper, IPosRootMap {

    #region Constructor

    public PosRootMapper(ComposeContext context) : base(context) {
    }

    #endregion

    #region Methods For IMapper

    protected override IEnumerable<XElement> Map(ComposeContext context) {
      XElement element = context.GetData(RequestDataType.WAY_GetPosList);

      // GetPosList returns the data directly (not in a nested element)
      yield return element;
    }

    #endregion

  }
}
