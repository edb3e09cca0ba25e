using System.Collections.Generic;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public class DayPartMapper : ElementMapper, IDayPartMap
	{
		#region CTOR

		public DayPartMapper( IDayPartSource context )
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
			// Returns every DayPart child; narrowing to specific day parts is left to WhereIdIn.
			return
				context
					.GetElements()
					.Elements( "DayPart" );
		}

		#endregion
	}
}
