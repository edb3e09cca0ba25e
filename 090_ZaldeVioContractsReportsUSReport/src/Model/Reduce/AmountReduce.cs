/*
 * Sums the amount attribute across the mapped elements. Missing attributes count as zero, and an
 * empty set gives zero.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce {
	using Mapping;
	using ZaldeVio.Framework;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;

	public class AmountReduce: Reducer<decimal> {
		public AmountReduce(IMapper mapper)
			: base(mapper) {
		}

		protected override decimal Reduce(IEnumerable<XElement> elements) =>
			elements.Sum(c =>
				c.GetAttribute("amount", default(decimal)));
	}
}
