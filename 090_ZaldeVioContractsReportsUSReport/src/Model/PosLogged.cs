/*
 * Collects the ids of logged POS entries from the cash mapping. PosLogged narrows the mapper to
 * logged POS elements, runs PosLoggedReduce over them, and keeps only the id of each resulting
 * PosLoggedItem. The reducer turns each element into an id and a business date parsed from its
 * attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class PosLogged
    {
        public IEnumerable<string> Values { get; private set; }

        public PosLogged(ICashPosMap mapper)
        {
            // The final Select is deferred, so ids are projected only when Values is enumerated,
            // and the parsed business dates are dropped.
            Values = mapper.WherePosLogged ()
                            .Reduce<PosLoggedReduce> ()
                            .Value
                            .Select (c => c.Id);
        }
    }

    public struct PosLoggedItem 
    {
        public string Id { get; }

        public DateTime BusinessDate { get; }

        public PosLoggedItem (string id, DateTime businessDate)
        {
            Id = id;
            BusinessDate = businessDate;
        }
    }

    public class PosLoggedReduce : Reducer<IEnumerable<PosLoggedItem>>
    {
        public PosLoggedReduce(IMapper mapper) : base (mapper) { }

        protected override IEnumerable<PosLoggedItem> Reduce (IEnumerable<XElement> elements)
        {
            // A missing id or businessDate attribute is read as null; a present date must use the
            // compact year-month-day form with no separators.
            return elements.Select (c => new PosLoggedItem (
                        id: c.GetAttribute ("id", null),
                        businessDate: c.GetAttribute ("businessDate", null)
                                       .ParseExactDateTime ("yyyyMMdd") 
                    ));
        }
    }
}
