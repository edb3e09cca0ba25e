/*
 * Narrows the source mapper's elements to their direct Deposit children; the query is built once,
 * in the base constructor, from what the source returns at that moment.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class DepositMapper : ElementMapper, IDepositMap
    {
        #region Constructors
         
        public DepositMapper(IDepositSource context) : base(context)
        {
        }
        
        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements("Deposit");
        }
        
        #endregion
    }
}
