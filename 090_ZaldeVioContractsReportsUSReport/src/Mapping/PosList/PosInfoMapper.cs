/*
 * Selects the direct Pos children of each source element; case-sensitive matching keeps this apart
 * from the POS selection in hourly sales.
 */
using System.Collections.Generic;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.PosList {
  public class PosInfoMapper : ElementMapper, IPosInfoMap {

    #region Constructor

    public PosInfoMapper(IPosInfoSource context)
      : base(context) {
    }
    #endregion

    protected override IEnumerable<XElement> Map(IMapper context) {
      return context.GetElements().Elements("Pos");
    }

  }
}
