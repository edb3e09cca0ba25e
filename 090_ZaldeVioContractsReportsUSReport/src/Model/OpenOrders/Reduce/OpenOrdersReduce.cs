/*
 * Turns each given element into an OpenOrdersItem. It reads the pod, operator, order id, gross
 * amount and sale time from the element's attributes, and the total and order times from its
 * ViewTimes child. The Select is deferred, so this runs each time the result is enumerated.
 */
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenOrders.Reduce
{
    public class OpenOrdersReduce : Reducer<System.Collections.Generic.IEnumerable<OpenOrdersItem>>
    {
        public OpenOrdersReduce(IMapper mapper) : base(mapper) {}

        protected override System.Collections.Generic.IEnumerable<OpenOrdersItem> Reduce(System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> elements)
        {
            return elements.Select(c =>
            {
                // A missing "pod" attribute falls back to 0; like PodType.Create, 0 and unlisted
                // numbers are a front counter.
                var podId = ((PodType)c.GetAttribute("pod", 0) ?? PodType.FRONT_COUNTER).Name;
                string operatorName = c.GetAttribute("operatorName", string.Empty);
                var orderId = c.GetAttribute("orderId", 0);
                var grossAmount = c.GetAttribute("grossAmount", default(decimal));
                // The sale time is parsed with the hhmmss pattern, and the two view times are read
                // as long values with 0 passed as the default.
                var saleTime = c.GetAttribute("saleTime", (string)null).ParseExactTimeSpan("hhmmss");
                var totalTime = c.Element("ViewTimes").GetAttribute("totalTime", 0L);
                var orderTime = c.Element("ViewTimes").GetAttribute("orderTime", 0L);

                return new OpenOrdersItem(podId, operatorName, orderId, grossAmount, saleTime, totalTime, orderTime);
            });
        }
    }
}
