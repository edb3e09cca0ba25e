/*
 * Wraps an IDayPartMap and keeps only the elements whose id attribute equals the Name of one of
 * the given day parts. The check runs lazily on enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using ZaldeVio.Framework;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
	public sealed class DayPartByIdFilter : Filter, IDayPartMap
	{
		#region CTOR

		public DayPartByIdFilter( IDayPartMap mapper, params DayPart[] ids )
			: base( mapper )
		{
			this._ids = ids;
		}

		#endregion

		#region Overrides of Mapper<XElement>

		/// <summary>
		/// Фильтрует разобранные элементы.
		/// </summary>
		/// <returns>Разобранные элементы.</returns>
		public override IEnumerable<XElement> GetElements()
		{
			// String Contains here is ordinal and case-sensitive: with DAY_MENU requested,
			// id="DAY_MENU" passes but "day_menu" does not. An empty ids array keeps nothing.
			return
				from element in this._mapper.GetElements()
				where this._ids.Select(x => x.Name).Contains(element.GetAttribute("id", string.Empty))
				select element;
		}

		#endregion

		private readonly DayPart[] _ids;
	}
}
