/*
 * Selects the direct POD children of every element the source mapper produces; deeper descendants
 * are skipped, and the mapper also serves as an IStoreTotalSource.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales {
  public class PodMapper : ElementMapper, IPodMap, IStoreTotalSource {

    #region Constructor

    public PodMapper(IPodSource context) : base(context) {
    }

    #endregion

    protected override IEnumerable<XElement> Map(IMapper context) {
      return context.GetElements().Elements("POD");
    }

  }
}
