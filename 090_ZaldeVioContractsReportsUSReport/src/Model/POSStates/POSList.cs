/*
 * Builds the POS status list by reading the id, state, version and pkg attributes of each POS
 * element from the mapper and wrapping them in PosState objects.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.POSStates {
    using Mapping;
    using Mapping.PosList;
    using ZaldeVio.Framework;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Sumario de una lista POS
    /// </summary>
    public sealed class PosList {
        public IEnumerable<PosState> Items { get; }

        public PosList(IPosRootMap mapper) {
            Items = mapper.PosList()
                .Pos()
				.Reduce(elements => elements
					.Select(c => new PosState(
						c.GetAttribute("id"),
						c.GetAttribute("state"),
						c.GetAttribute("version"),
						c.GetAttribute("pkg"))));
        }
    }
}
