using System.Collections.Generic;
using System.Xml.Linq;



namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config
{
	/// <summary>
	/// Entry point for configuration queries; it reads from the compose context rather than from
	/// another mapper.
	/// </summary>
	public class ConfigRootMapper : ContextMapper, IConfigRootMap
	{
		#region CTOR

		public ConfigRootMapper( ComposeContext context )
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
			// Yields exactly one element, the store configuration taken from the context, so
			// chained config mappers always start from a single root.
			yield return context.GetConfig();
		}

		#endregion
	}
}
