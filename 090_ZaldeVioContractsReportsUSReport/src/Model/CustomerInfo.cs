/*
 * Reads a customer's first and last name from the customerFirstName and customerLastName
 * attributes of the first view element.
 */
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class CustomerInfo
    {
        public string CustomerFirstName { get; }
        public string CustomerLastName { get; }

        private CustomerInfo(string customerFirstName, string customerLastName)
        {
            CustomerFirstName = customerFirstName;
            CustomerLastName = customerLastName;
        }

        public static CustomerInfo GetCustomerInfo(IViewRootMap mapper)
        {
            // Only the first element becomes a CustomerInfo; an empty sequence gives null, so
            // callers must check before reading the names.
            return mapper.GetElements()
                .Select(c => new CustomerInfo(c.GetAttribute("customerFirstName"), c.GetAttribute("customerLastName")))
                .FirstOrDefault();
        }
    }
}
