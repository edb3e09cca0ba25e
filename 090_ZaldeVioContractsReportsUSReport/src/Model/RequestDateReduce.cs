/*
 * Provides two reducers over request elements. One parses the requestDate attribute of the first
 * element with the compact year-month-day format; the other returns the first element's requestPOD
 * attribute, substituting ALL when it is missing, empty or whitespace.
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
    public class RequestDateReduce : Reducer<DateTime>
    {
        public RequestDateReduce(IMapper mapper) : base(mapper) { }

        protected override DateTime Reduce (IEnumerable<XElement> elements)
        {
            // Select is lazy, so only the first element is parsed; with no elements FirstOrDefault
            // returns DateTime.MinValue.
            return elements.Select (
                                selector: c => c.GetAttribute (
                                    "requestDate",
                                    null
                                ).ParseExactDateTime ("yyyyMMdd") 
                            )
                           .FirstOrDefault ();
        }
    }

    public class RequestPODReduce : Reducer<string>
    {
        public RequestPODReduce(IMapper mapper) : base(mapper) { }

        protected override string Reduce (IEnumerable<XElement> elements)
        {
            // Unlike the date reducer this uses First, so empty input throws
            // InvalidOperationException; a value of only spaces also becomes ALL.
            return elements.Select (
                                selector: c => string.IsNullOrWhiteSpace (
                                    c.GetAttribute<string> (
                                        "requestPOD",
                                        null
                                    )
                                )
                                ? "ALL"
                                : c.GetAttribute<string> (
                                    "requestPOD",
                                    null
                                )
                            )
                           .First ();
        }
    }
}
