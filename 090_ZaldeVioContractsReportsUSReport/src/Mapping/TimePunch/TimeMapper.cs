/*
 * Narrows the source's elements to direct Time children, typed as a time map for the next chain
 * step.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch
{
    public class TimeMapper:ElementMapper, ITimeMap
    {
        #region Constructors
         
        public TimeMapper(ITimeSource context) : base(context)
        {
        }

        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(IMapper context)
        {
           return context.GetElements().Elements("Time");
        }

        #endregion
    }
}
