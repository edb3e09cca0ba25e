/*
 * Produces the open-orders rows. Orders takes an IOrdersMap, reduces its view with
 * OpenOrdersReduce, and keeps the resulting OpenOrdersItem sequence in Values, computed once at
 * construction.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenOrders {
    using Contracts.Reports.USReports.Operations.Mapping;
    using Contracts.Reports.USReports.Operations.Mapping.OpenOrders;
    using Operations.Model.OpenOrders.Reduce;
    using System;
    using System.Collections.Generic;

    public struct OpenOrdersItem  {
        public OpenOrdersItem(string podName, string operatorName, Int32 orderId, decimal grossAmount, TimeSpan saleTime,
                              long totalTime, long orderTime)
            : this() {
            PodName = podName;
            Operator = operatorName;
            OrderId = orderId;
            GrossAmount = grossAmount;
            Opened = saleTime;
            // Time is the gap between the two millisecond counts. For example, totalTime 95000 and
            // orderTime 35000 give one minute. saleTime is kept unchanged as Opened.
            Time = TimeSpan.FromMilliseconds(totalTime - orderTime);
        }

        public string PodName { get; }
        public string Operator { get; }
        public Int32 OrderId { get; }
        public decimal GrossAmount { get; }
        public TimeSpan Opened { get; }
        public TimeSpan Time { get; }
    }

    public class Orders {

        public IEnumerable<OpenOrdersItem> Values { get; }

        public Orders(IOrdersMap mapper) {
            Values = mapper.View().Reduce<OpenOrdersReduce>().Value;
        }
    }
}
