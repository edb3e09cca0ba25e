/*
 * Reads the request date of a time-punch or SOS document through RequestDateReduce; both
 * constructors share GetPrintDate, which keeps only the date part of the reduced value.
 */
using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class RequestDate
    {
        public DateTime Date { get; private set; }

        public RequestDate (ITimePunchRootMap mapper)
        {
            GetPrintDate (mapper);
        }

        public RequestDate (ISosRootMap mapper)
        {
            GetPrintDate (mapper);
        }
        
        private void GetPrintDate (IMapper mapper)
        {
            var value = mapper.Reduce<RequestDateReduce>().Value;
            // With no request element the reducer returns default(DateTime), so Date is
            // DateTime.MinValue.
            Date = value.Date;
        }
    }
}
