/*
 * Reduces mapped elements to one creation date, parsed from the first element's creationDate
 * attribute in yyyyMMdd HH:mm:ss form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class CreationDateReduce : Reducer<DateTime>
    {
        public CreationDateReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override DateTime Reduce(IEnumerable<XElement> elements)
        {
            // Select is lazy, so only the first element is parsed; with no elements the result is
            // DateTime.MinValue rather than an error.
            return elements
                .Select(c => c.GetAttribute("creationDate").ParseExactDateTime("yyyyMMdd HH:mm:ss"))
                .FirstOrDefault();
        }
    }
}
