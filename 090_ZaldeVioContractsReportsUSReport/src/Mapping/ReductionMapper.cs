/*
 * Narrows any mapper's elements to direct Reduction children; the constructor takes a plain
 * IMapper, while the extension offers it from a reduction source.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class ReductionMapper : ElementMapper, IReductionMap
    {
        #region Constructors
         
        public ReductionMapper(IMapper context) : base(context)
        {
        }
                
        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements("Reduction");
        }
        
        #endregion
    }
}
