/*
 * Splits the creation timestamp of a cash, open-orders or time-punch document into a date and a
 * time of day. The three constructors only fix which mappings are accepted; all feed GetPrintDate,
 * which runs CreationDateReduce.
 */
using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.OpenOrders;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class PrintDate
    {
        public DateTime Date { get; private set; }

        public TimeSpan Time { get; private set; }

        public PrintDate (ICashRootMap mapper)
        {
            GetPrintDate (mapper);
        }

        public PrintDate (IOpenOrdersRootMap mapper)
        {
            GetPrintDate (mapper);
        }

        public PrintDate (ITimePunchRootMap mapper)
        {
            GetPrintDate (mapper);
        }
        
        private void GetPrintDate (IMapper mapper)
        {
            // For example, a creation value at 14:05:30 gives Date at midnight of that day and
            // Time 14:05:30.
            var value = mapper.Reduce<CreationDateReduce>().Value;
            Date = value.Date;
            Time = value.TimeOfDay;
        }
    }
}
