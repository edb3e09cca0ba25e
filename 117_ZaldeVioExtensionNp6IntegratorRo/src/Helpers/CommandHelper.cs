/*
 * Builds a Commands element with a Count attribute and one Command child per entry, holding its
 * integer value as id and its string form as name; an empty list gives Count 0.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

namespace ZaldeVio.Extension.Np6Integrator.Routing.Helpers
{
	public class CommandHelper
	{
		public static XElement CreateFilterResponse(List<ProductionCommandId> commands)
		{
			var xResponse = new XElement("Commands");
			xResponse.Add(new XAttribute("Count", commands.Count));
			foreach (var command in commands)
			{
				var xCmd = new XElement("Command");
				xCmd.Add(new XAttribute("id", (int) command));
				xCmd.Add(new XAttribute("name", command));
				xResponse.Add(xCmd);
			}
			return xResponse;
		}
	}
}
