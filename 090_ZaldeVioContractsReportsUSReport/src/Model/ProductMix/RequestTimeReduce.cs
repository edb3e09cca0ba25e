/*
 * Derives a one-hour time window from the request time of the first mapped element.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix {
    using Mapping;
    using ZaldeVio.Framework;
    using Operations.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public struct TimePeriod {
        public TimePeriod(DateTime date) {
            Beginning = date.TimeOfDay;
            // Ending wraps past midnight, so 23:30 gives a Beginning of 23:30 and an Ending of
            // 00:30.
            Ending = date.AddHours(1).TimeOfDay;
        }

        public TimeSpan Beginning { get; }

        public TimeSpan Ending { get; }
    }

    public class RequestTimeReduce : Reducer<TimePeriod> {
        public RequestTimeReduce(IMapper mapper)
            : base(mapper) {
        }

        /// <summary>
        /// Accepts HH:mm or HH:mm:ss. With no elements, FirstOrDefault yields the default DateTime,
        /// so the window runs from 00:00 to 01:00.
        /// </summary>
        protected override TimePeriod Reduce(IEnumerable<XElement> elements) =>
            new TimePeriod(elements.Select(c => Operations.Extensions.StringExtensions.ParseExactDateTime(c.GetAttribute("requestTime"), "HH:mm", "HH:mm:ss")).FirstOrDefault());
            
    }
}
