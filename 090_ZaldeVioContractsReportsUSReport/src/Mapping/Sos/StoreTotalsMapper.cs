/*
 * Collects StoreTotals elements at any depth under the source elements, unlike the sibling mappers
 * that take only direct children; a StoreTotals nested inside another would be returned as well.
 */
using System.Collections.Generic;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos {
  public class StoreTotalsMapper : ElementMapper, IStoreTotalsMap {

    #region Constructor

    public StoreTotalsMapper(IStoreTotalsSource context) : base(context) {
    }
    #endregion

    #region Methods For ElementMapper

    protected override IEnumerable<XElement> Map(IMapper context) {
      return context.GetElements().Descendants("StoreTotals");
    }

    #endregion

  }
}
