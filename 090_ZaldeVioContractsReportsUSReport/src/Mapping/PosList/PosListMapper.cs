/*
 * Selects the direct PosList children of each element from the source mapper, passing the sequence
 * on so the Pos selection can follow.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.PosList {
  public class PosListMapper : ElementMapper, IPosListMap {

    #region Constructor

    public PosListMapper(IPosListSource context) : base(context) {
    }

    #endregion

    #region Methods For ElementMapper

    protected override IEnumerable<XElement> Map(IMapper context) {
      return context.GetElements().Elements("PosList");
    }

    #endregion

  }
}
