/*
 * Selects the direct ProductionTime children of each element from the source mapper, ignoring any
 * deeper ones.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos {
  public class ProductionTimeMapper : ElementMapper, IProductionTimeMap {

    #region Constructor

    public ProductionTimeMapper(IProductionTimeSource context) : base(context) {
    }

    #endregion

    protected override IEnumerable<XElement> Map(IMapper context) {
      return context.GetElements().Elements("ProductionTime");
    }
  }
}
