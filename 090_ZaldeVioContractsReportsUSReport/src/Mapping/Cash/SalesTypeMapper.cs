using System.Collections.Generic;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public class SalesTypeMapper : ElementMapper, ISaleTypeMap
	{
		#region CTOR

		public SalesTypeMapper( ISalesTypeSource context )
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
			// Returns every SaleType child; narrowing by type name is left to OfTypes.
			return
				context
					.GetElements()
					.Elements( "SaleType" );
		}

		#endregion
	}
}
