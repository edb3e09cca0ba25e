/*
 * Wraps an operator session map and yields one session, the one with the latest logout time, after
 * skipping sessions with a blank logout attribute. FindLastOperator lets callers chain this filter
 * onto any other session map.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
    public sealed class LastOperatorSessionFilter : Filter, IOperatorSessionMap
    {
        public LastOperatorSessionFilter(IOperatorSessionMap mapper)
            : base(mapper) { }

        public override IEnumerable<XElement> GetElements()
        {
            // Exactly one element is yielded, and it is null when no session has a logout. Logouts
            // that don't match "yyyyMMdd HH:mm:ss" parse to DateTime.MinValue and sort last.
            // Because this is an iterator, the source is read only on enumeration.
            yield return _mapper.GetElements().Where(c => !string.IsNullOrWhiteSpace(c.GetAttribute("logout")))
                .OrderByDescending(c => c.GetAttribute("logout").ParseExactDateTime("yyyyMMdd HH:mm:ss")).FirstOrDefault();
        }
    }

    public static class LastOperatorOperatorSessionFilterExtension
    {
        public static IOperatorSessionMap FindLastOperator(this IOperatorSessionMap mapper)
        {
            return new LastOperatorSessionFilter(mapper);
        }
    }
}
