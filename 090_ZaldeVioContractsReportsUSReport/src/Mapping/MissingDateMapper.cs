/*
 * Narrows any mapper's elements to direct MissingDates children; it accepts a plain IMapper rather
 * than a typed source interface.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class MissingDateMapper : ElementMapper, IMissingDateMap
    {
        #region Constructors

        public MissingDateMapper(IMapper context) : base(context)
        {
        }

        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements("MissingDates");
        }

        #endregion
    }
}
