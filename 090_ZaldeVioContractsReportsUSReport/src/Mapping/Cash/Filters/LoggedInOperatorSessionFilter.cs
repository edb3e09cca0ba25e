/*
 * Keeps only operator sessions whose "logout" attribute is empty or whitespace, meaning no logout
 * is recorded; WhereLoggedIn wraps any session map with it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
    public sealed class LoggedInOperatorSessionFilter : Filter, IOperatorSessionMap
    {
        public LoggedInOperatorSessionFilter(IOperatorSessionMap mapper)
            : base(mapper) { }

        public override IEnumerable<XElement> GetElements()
        {
            // The result is lazy, so the wrapped map is read again on each enumeration. Its test
            // is the exact negation of the one in NotLoggedInOperatorSessionFilter, so the two
            // filters split any session list with no overlap.
            return _mapper.GetElements().Where(c => string.IsNullOrWhiteSpace(c.GetAttribute("logout")));
        }
    }

    public static class LoggedOperatorSessionFilterExtension
    {
        public static IOperatorSessionMap WhereLoggedIn(this IOperatorSessionMap mapper)
        {
            return new LoggedInOperatorSessionFilter(mapper);
        }
    }
}
