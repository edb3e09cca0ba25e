/*
 * Selects the CustomData child elements of each element the source mapper produces, such as the
 * configuration element from ConfigRootMapper, and exposes them as an ICustomDataMap for further
 * chaining.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config
{
	public class CustomDataMapper : ElementMapper, ICustomDataMap
	{
		#region CTOR

		public CustomDataMapper( ICustomDataSource context )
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
			// Elements looks only one level down, so CustomData nested deeper is skipped, and a
			// source without any yields an empty sequence.
			return
				context
					.GetElements()
					.Elements( "CustomData" );
		}

		#endregion
	}
}
