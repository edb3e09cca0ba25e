using System.Collections.Generic;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public class CashTotalsMapper : ElementMapper, ICashTotalsMap
	{
		#region CTOR

		public CashTotalsMapper( ICashTotalsSource context )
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
			// Only direct CashTotals children are returned, and an empty source yields nothing.
			return
				context
					.GetElements()
					.Elements( "CashTotals" );
		}

		#endregion
	}
}
