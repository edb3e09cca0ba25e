/*
 * Selects DayPartitioning elements at any depth under the source's elements, where most sibling
 * mappers take direct children only.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public class DayPartitioningMapper : ElementMapper, IDayPartitioningMap
    {
        #region Constructors
         
        public DayPartitioningMapper(IDayPartitioningSource context) : base(context)
        {
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Runs from the base Mapper constructor, before this class's constructor body.
        /// </summary>
        protected override IEnumerable<XElement> Map(IMapper context)
        {
            return context.GetElements().Descendants("DayPartitioning");
        }

        #endregion
    }
}
