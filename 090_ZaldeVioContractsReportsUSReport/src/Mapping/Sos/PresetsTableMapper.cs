/*
 * Selects the direct PresetsTable children of each element from the source mapper, leaving any
 * deeper PresetsTable elements out of the result.
 */
using System.Collections.Generic;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos {
  public class PresetsTableMapper : ElementMapper, IPresetsTableMap {

    #region Constructor

    public PresetsTableMapper(IPresetsTableSource context) : base(context) {
    }

    #endregion

    #region Methods For ElementMapper

    protected override IEnumerable<XElement> Map(IMapper context) {
      return context.GetElements().Elements("PresetsTable");
    }

    #endregion

  }
}
