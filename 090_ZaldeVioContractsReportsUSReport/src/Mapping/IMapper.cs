/*
 * Contract for any type that produces a sequence of LINQ to XML elements.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
	public interface IMapper
	{
		IEnumerable<XElement> GetElements();
	}
}
