/*
 * Selects the direct POS children of each source element; XName matching is case-sensitive, so Pos
 * elements are not picked up.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales {
  public class PosMapper : ElementMapper, IPosMap {

    #region Constructor

    public PosMapper(IPosSource context) : base(context) {
    }

    #endregion

    protected override IEnumerable<XElement> Map(IMapper context) {
      return context.GetElements().Elements("POS");
    }

  }
}
