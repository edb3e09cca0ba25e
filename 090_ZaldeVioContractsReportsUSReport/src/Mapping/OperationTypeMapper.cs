/*
 * Narrows the source's elements to direct OperationType children, so deeper OperationType elements
 * are not reached; typed as an operation-type map so later chain steps accept it.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class OperationTypeMapper : ElementMapper, IOperationTypeMap
    {
        #region Constructors
         
        public OperationTypeMapper(IOperationTypeSource context) : base(context)
        {
        }
        
        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements("OperationType");
        }
        
        #endregion
    }
}
