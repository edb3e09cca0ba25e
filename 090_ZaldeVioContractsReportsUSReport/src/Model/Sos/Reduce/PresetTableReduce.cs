/*
 * Reads the preset target values from the first XML element and scales each down by 1000; for
 * example, a totalTarget of 90000 becomes 90.
 */
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Reduce
{
	public class PresetTableReduce : Reducer<PresetTableItem>
	{
		public PresetTableReduce(IMapper mapper)
		{
			Reduce(mapper);
		}

		protected override PresetTableItem Reduce(IEnumerable<XElement> elements)
		{
			// Select is lazy, so only the first element is converted. Missing attributes read as
			// zero, and no elements gives the type's default.
			return elements.Select(c =>
				new PresetTableItem(c.GetAttribute("totalTarget", default(decimal)) / 1000,
					c.GetAttribute("presentationTarget", default(decimal)) / 1000,
					c.GetAttribute("overTotalTargetCBB", default(decimal)) / 1000,
					c.GetAttribute("underTotalTargetCBB", default(decimal)) / 1000,
					c.GetAttribute("orderTarget", default(decimal)) / 1000,
					c.GetAttribute("lineTarget", default(decimal)) / 1000,
					c.GetAttribute("cashTarget", default(decimal)) / 1000))
				.FirstOrDefault();
		}
	}
}
