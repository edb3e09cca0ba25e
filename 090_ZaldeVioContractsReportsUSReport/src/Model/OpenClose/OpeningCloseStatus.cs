/*
 * Reads the day's open/close status from custom data through OpeningCloseStatusReduce and copies
 * each value onto read-only properties, turning the raw error code into an OpenCloseError once.
 */
using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenClose.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenClose
{
    public class OpeningCloseStatus
    {
        public OpeningCloseStatus(ICustomDataMap mapper)
        {
            // The values are copied out so that callers such as PointsOfSale see plain properties,
            // and ErrorCode keeps the one OpenCloseError built here instead of a new one on every
            // read.
            var openingCloseStatus = mapper.Reduce<OpeningCloseStatusReduce>().Value;

            BusinessDate = openingCloseStatus.BusinessDate;
            IsOpenDay = openingCloseStatus.IsOpenDay;
            IsForced = openingCloseStatus.IsForced;
            CanOpenClose = openingCloseStatus.CanOpenClose;
            // Reading Error calls OpenCloseError.Create, which gives an error holding this status
            // for Message().
            ErrorCode = openingCloseStatus.Error;
            NumberOfPos = openingCloseStatus.NumberOfPos;
        }

        public bool IsOpenDay { get; }

        public bool IsForced { get; }

        public DateTime BusinessDate { get; }

        public bool CanOpenClose { get; }

        public OpenCloseError ErrorCode { get; }

        public int NumberOfPos { get; }
    }
}
