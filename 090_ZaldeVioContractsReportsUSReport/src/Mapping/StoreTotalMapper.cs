/*
 * Narrows the source's elements to direct StoreTotal children, typed as a store-total map for the
 * next chain step.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class StoreTotalMapper : ElementMapper, IStoreTotalMap
    {
        #region Constructors
         
        public StoreTotalMapper(IStoreTotalSource context) : base(context)
        {
        }

        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Elements("StoreTotal");
        }

        #endregion
    }
}
