using System.Collections.Generic;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public class TenderMapper : ElementMapper, ITenderMap
	{
		#region CTOR

		public TenderMapper( ITenderSource context )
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
			// Tender elements are read only through a Tenders wrapper; a bare Tender directly
			// under the source is not matched.
			return
				context
					.GetElements()
					.Elements( "Tenders" )
					.Elements( "Tender" );
		}

		#endregion
	}
}
