using System.Collections.Generic;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public class CashMapper : ElementMapper, ICashMap
	{
		#region CTOR

		public CashMapper( ICashSource context )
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
			// Only direct Cash children are returned, so a Cash element nested deeper is skipped.
			return
				context
					.GetElements()
					.Elements( "Cash" );
		}

		#endregion
	}
}
