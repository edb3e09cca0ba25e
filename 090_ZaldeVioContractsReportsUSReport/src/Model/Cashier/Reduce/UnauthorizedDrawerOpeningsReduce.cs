using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    /// <summary>
    /// Reducer class for reducing duplicated unauthorized drawer openings.
    /// </summary>
    public class UnauthorizedDrawerOpeningsReduce : Reducer<int>
    {
        public UnauthorizedDrawerOpeningsReduce(IMapper mapper) : base(mapper) { }

        /// <summary>
        /// Reduce duplicates
        /// </summary>
        /// <param name="elements">Xml Elements</param>
        /// <returns>Unique and valid <see cref="int"/></returns>
        protected override int Reduce(IEnumerable<XElement> elements)
        {
            // Adds unauthorizedDrawerOpenings across all elements, counting a missing attribute as
            // zero. With no elements the result is 0. Overflow past int range follows the default
            // unchecked context.
            return elements.Sum(c => c.GetAttribute("unauthorizedDrawerOpenings", 0));
        }
    }
}
