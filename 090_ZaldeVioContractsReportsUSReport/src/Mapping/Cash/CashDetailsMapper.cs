using System.Collections.Generic;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public class CashDetailsMapper : ElementMapper, ICashDetailsMap
	{
		#region CTOR

		public CashDetailsMapper( ICashDetailsSource context )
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
			// Only direct CashDetails children of the source elements are returned; an empty
			// source yields an empty sequence.
			return
				context
					.GetElements()
					.Elements( "CashDetails" );
		}

		#endregion
	}
}
