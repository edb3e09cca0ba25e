/*
 * Selects the NonProductSales child elements of each element the source mapper produces, exposing
 * them as an INonProductSalesMap for further chaining.
 */
using System.Collections.Generic;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public class NonProductSalesMapper : ElementMapper, INonProductSalesMap
	{
		#region CTOR

		public NonProductSalesMapper( INonProductSalesSource context )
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
			// Only direct children are taken, so NonProductSales nested deeper is skipped, and a
			// source without any yields an empty sequence.
			return
				context
					.GetElements()
					.Elements( "NonProductSales" );
		}

		#endregion
	}
}
