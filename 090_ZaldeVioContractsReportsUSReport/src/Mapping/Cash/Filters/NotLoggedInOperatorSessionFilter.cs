/*
 * Keeps only operator sessions with a non-blank "logout" attribute; WhereNotLoggedIn wraps a
 * session map with it, and LastOperatorSessionFilter applies the same test before it picks the
 * latest session.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
    public sealed class NotLoggedInOperatorSessionFilter : Filter, IOperatorSessionMap
    {
        public NotLoggedInOperatorSessionFilter(IOperatorSessionMap mapper)
            : base(mapper) { }

        public override IEnumerable<XElement> GetElements()
        {
            // Only blankness is checked, so a logout in any format passes; time parsing happens
            // only in the filters that order or compare.
            return _mapper.GetElements().Where(c => !string.IsNullOrWhiteSpace(c.GetAttribute("logout")));
        }
    }

    public static class NotLoggedOperatorSessionFilterExtension
    {
        public static IOperatorSessionMap WhereNotLoggedIn(this IOperatorSessionMap mapper)
        {
            return new NotLoggedInOperatorSessionFilter(mapper);
        }
    }
}
