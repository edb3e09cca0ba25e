using System.Collections.Generic;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public class TransferMapper : ElementMapper, ITransferMap
	{
		#region CTOR

		public TransferMapper( ITransferSource context )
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
			// Only direct Transfer children of the source elements are returned.
			return
				context
					.GetElements()
					.Elements( "Transfer" );
		}

		#endregion
	}
}
