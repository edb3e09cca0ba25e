/*
 * Keeps operator sessions whose "login" attribute, parsed with "yyyyMMdd HH:mm:ss", equals the
 * given DateTime; WhereLoginEquals creates the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
    public sealed class OperatorSessionByLoginFilter : Filter, IOperatorSessionMap
    {
        readonly DateTime _login;

        public OperatorSessionByLoginFilter(IOperatorSessionMap mapper, DateTime login)
            : base(mapper)
        {
            _login = login;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // Logins that fail to parse become DateTime.MinValue, so passing default(DateTime)
            // selects exactly those sessions. The format stores whole seconds, so a requested
            // login with milliseconds never matches, and Equals compares ticks only, ignoring
            // Kind.
            return _mapper.GetElements().Where(c => c.GetAttribute("login").ParseExactDateTime("yyyyMMdd HH:mm:ss").Equals(_login));
        }
    }

    public static class OperatorSessionByLoginFilterExtension
    {
        public static IOperatorSessionMap WhereLoginEquals(this IOperatorSessionMap mapper, DateTime login)
        {
            return new OperatorSessionByLoginFilter(mapper, login);
        }
    }
}
