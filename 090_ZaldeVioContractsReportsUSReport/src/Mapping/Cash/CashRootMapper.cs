using System.Collections.Generic;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	/// <summary>
	/// Entry point for cash queries; every Cash chain starts here.
	/// </summary>
	public class CashRootMapper : ContextMapper, ICashRootMap
	{
		#region CTOR

		public CashRootMapper( ComposeContext context )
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
		protected override IEnumerable<XElement> Map( ComposeContext context )
		{
			// Yields exactly one element, the cash data block requested from the context.
			yield return context.GetData( RequestDataType.CASH );
		}

		#endregion
	}
}
