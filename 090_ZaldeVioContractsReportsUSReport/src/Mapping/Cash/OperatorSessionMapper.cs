/*
 * Selects the OperatorSession child elements of each element the source mapper produces. The
 * result is an IOperatorSessionMap, which FirstOperatorSessionFilter can then narrow to one
 * session.
 */
using System.Collections.Generic;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public class OperatorSessionMapper : ElementMapper, IOperatorSessionMap
	{
		#region CTOR

		public OperatorSessionMapper( IOperatorSessionSource context )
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
			// Only direct children named OperatorSession are returned, and a source without any
			// yields an empty sequence.
			return
				context
					.GetElements()
					.Elements( "OperatorSession" );
		}

		#endregion
	}
}
