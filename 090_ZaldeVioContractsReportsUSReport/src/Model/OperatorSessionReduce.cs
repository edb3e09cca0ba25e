/*
 * Reduces mapped elements to the operator session of the first one, parsing login and logout in
 * yyyyMMdd HH:mm:ss form.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class OperatorSessionReduce : Reducer<OperatorSession>
    {
        public OperatorSessionReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override OperatorSession Reduce(IEnumerable<XElement> elements)
        {
            // The id is read with 0 passed as its fallback; no elements give
            // default(OperatorSession): id 0, DateTime.MinValue times and a null name.
            return elements.Select(c => new OperatorSession(
                c.GetAttribute("id", 0),
                c.GetAttribute("login").ParseExactDateTime("yyyyMMdd HH:mm:ss"),
                c.GetAttribute("logout").ParseExactDateTime("yyyyMMdd HH:mm:ss"),
                c.GetAttribute("name")))
                .FirstOrDefault();
        }
    }
}
