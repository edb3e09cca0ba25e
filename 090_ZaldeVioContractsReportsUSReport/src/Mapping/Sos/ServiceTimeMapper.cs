/*
 * Selects the direct ServiceTime children of each source element; WhereIdIn can then narrow them
 * by segment id.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos {
  public class ServiceTimeMapper : ElementMapper, IServiceTimeMap {

    #region Constructor

    public ServiceTimeMapper(IServiceTimeSource context) : base(context) {
    }

    #endregion

    protected override IEnumerable<XElement> Map(IMapper context) {
      return context.GetElements().Elements("ServiceTime");
    }
  }
}
