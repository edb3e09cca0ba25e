/*
 * Maps the first XML element from the mapper into a View that carries a sale's amounts,
 * identifiers, status codes and customer details.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce {
    using Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Framework;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using System.Linq;
    using Model.Receipt;

    public class ViewReduce : Reducer<View> {
        public ViewReduce(IMapper mapper)
            : base(mapper) {
        }

        /// <summary>
        /// Only the first element is converted, because FirstOrDefault stops the deferred Select
        /// after one item, and no elements give default(View). Numeric attributes fall back to 0
        /// when missing. Integer codes are cast to TransactionKind, SaleStatus and TaxMode, so a
        /// missing code becomes the enum's zero value. Leading zeros of orbOrderDisplayNumber are
        /// trimmed, so 0042 gives 42 and 000 gives an empty string. Attribute names are matched
        /// exactly as written, including the capitalised MobileOrderStatus.
        /// </summary>
        protected override View Reduce(IEnumerable<XElement> elements) =>
            elements
	            .Select(c => 
		            new View(c.GetAttribute("totalAmount", default(decimal)),
		                c.GetAttribute("operatorId"),
			            c.GetAttribute("grossAmount", default(decimal)),
			            c.GetAttribute("totalTax", default(decimal)),
			            c.GetAttribute("saleDate"),
			            c.GetAttribute("saleTime"),
			            c.GetAttribute("tenderPOS"),
			            c.GetAttribute("orderKey"),
			            c.GetAttribute("productionSide"),
			            c.GetAttribute("orderId"),
			            c.GetAttribute("major"),
			            c.GetAttribute("minor"),
			            c.GetAttribute("orbOrderDisplayNumber", string.Empty).TrimStart('0'),
			            c.GetAttribute("pod", default(int)),
			            c.GetAttribute("orderSrc"),
			            c.GetAttribute("type", default(int)),
			            (TransactionKind) c.GetAttribute("transactionKind", default(int)),
			            (SaleStatus) c.GetAttribute("saleStatus", default(int)),
			            c.GetAttribute("tableTagId"),
			            c.GetAttribute("totalDue", default(decimal)),
			            c.GetAttribute("preparationArea"),
			            c.GetAttribute("timeStamp"),
			            c.GetAttribute("kind", default(int)),
			            c.GetAttribute("MobileOrderStatus",default(int)),
			            c.GetAttribute("customerFirstName"),
		                c.GetAttribute("customerLastName"),
		                c.GetAttribute("customerNickname"),
		                c.GetAttribute("shortCode"),
		                c.GetAttribute("longCode"),
						c.GetAttribute("curbsideStallNumber"),
						(TaxMode)c.GetAttribute("taxMode", default(int))))
				.FirstOrDefault();
    }
}
