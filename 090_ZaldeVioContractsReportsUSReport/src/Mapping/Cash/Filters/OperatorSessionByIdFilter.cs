/*
 * Keeps operator sessions whose integer "id" attribute equals a given id; WhereIdEquals creates
 * the filter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
    public sealed class OperatorSessionByIdFilter : Filter, IOperatorSessionMap
    {
        private readonly int _id;

        public OperatorSessionByIdFilter(IOperatorSessionMap mapper, int id)
            : base(mapper)
        {
            _id = id;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // Null elements are skipped first, which matters when the source is a filter such as
            // LastOperatorSessionFilter that can yield null. The default passed for id is 0, so
            // asking for id 0 also matches sessions that have no id.
            return _mapper.GetElements().Where(c => c.IsNotNull() && c.GetAttribute("id", 0).Equals(_id));
        }
    }

    public static class OperatorSessionByIdFilterExtension
    {
        public static IOperatorSessionMap WhereIdEquals(this IOperatorSessionMap mapper, int id)
        {
            return new OperatorSessionByIdFilter(mapper, id);
        }
    }
}
