/*
 * Narrows the source mapper's elements to their direct Fee children, so Fee elements nested deeper
 * are not picked up.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class FeeMapper : ElementMapper, IFeeMap
    {
        #region Constructors
         
        public FeeMapper(IFeeSource context) : base(context)
        {
        }
        
        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements("Fee");
        }

        #endregion
    }
}
