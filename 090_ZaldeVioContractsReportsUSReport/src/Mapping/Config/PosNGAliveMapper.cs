/*
 * Walks two levels below each source element, from NGCODAliveStatus nodes to their POS children,
 * and exposes those POS elements as an IPosNGAliveMap.
 */
using System.Collections.Generic;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config
{
	public class PosNGAliveMapper : ElementMapper, IPosNGAliveMap
	{
		#region CTOR

		public PosNGAliveMapper( IPosNGAliveSource context )
			: base( context )
		{
		}

		#endregion

		#region Overrides of Mapper<ContainerData>

		/// <summary>
		/// Разбирает входящий контекст на элементы.
		/// </summary>
		/// <param name="context">Контекст для разбора.</param>
		/// <returns>Разобранные элементы.</returns>
		protected override IEnumerable<XElement> Map( IMapper context )
		{
			// If there is no NGCODAliveStatus child, the second Elements step receives nothing and
			// the result is empty; POS nodes placed anywhere else are not picked up.
			return
				context
					.GetElements()
					.Elements( "NGCODAliveStatus" )
					.Elements( "POS" );
		}

		#endregion
	}
}
