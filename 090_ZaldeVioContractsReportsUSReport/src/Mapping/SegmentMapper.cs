/*
 * Narrows the source's elements to direct Segment children, typed as a segment map for the next
 * chain step.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class SegmentMapper : ElementMapper, ISegmentMap
    {
        #region Constructors
         
        public SegmentMapper(ISegmentSource context) : base(context)
        {
        }
        
        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements("Segment");
        }
        
        #endregion
    }
}
