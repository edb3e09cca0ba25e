/*
 * Wraps a transfer map and returns a one-element array holding the transfer with the newest
 * "timestamp" attribute, parsed with "yyyyMMdd HHmmss". WhereLatestTransfer chains it onto another
 * map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
    public sealed class LatestTransferFilter : Filter, ITransferMap
    {
        public LatestTransferFilter(ITransferMap mapper)
            : base(mapper) { }

        public override IEnumerable<XElement> GetElements()
        {
            // The array holds null when the source is empty. Unlike the session filters,
            // DateTime.ParseExact throws FormatException on a malformed timestamp instead of
            // treating it as the earliest date, and the array is built as soon as this method is
            // called.
            return new[] { _mapper.GetElements().OrderByDescending(c => DateTime.ParseExact(c.GetAttribute("timestamp"), "yyyyMMdd HHmmss", System.Globalization.CultureInfo.InvariantCulture)).FirstOrDefault() };
        }
    }

    public static class LatestTransferExtension
    {
        public static ITransferMap WhereLatestTransfer(this ITransferMap mapper)
        {
            return new LatestTransferFilter(mapper);
        }
    }
}
