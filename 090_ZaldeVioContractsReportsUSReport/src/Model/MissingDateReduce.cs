/*
 * Reduces mapped elements to a read-only list of dates taken from their Date children, each
 * written as yyyyMMdd.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class MissingDateReduce : Reducer<ReadOnlyCollection<DateTime>>
    {
        public MissingDateReduce(IMissingDateMap mapper) : base(mapper)
        {
        }

        protected override ReadOnlyCollection<DateTime> Reduce(IEnumerable<XElement> elements)
        {
            // Date children of every element are gathered in order; no elements give an empty
            // list, and a text not in yyyyMMdd form makes ParseExact throw.
            return new ReadOnlyCollection<DateTime>(elements.Elements("Date")
                .Select(c => DateTime.ParseExact(c.Value, "yyyyMMdd", CultureInfo.InvariantCulture))
                .ToList());
        }
    }
}
