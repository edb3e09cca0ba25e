/*
 * Wraps an ISaleTypeMap and keeps the elements whose name attribute matches the text of at least
 * one given SaleType. The comparison runs lazily per element on enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
	public sealed class SaleTypeByOneOrMoreTypesFilter : Filter, ISaleTypeMap
	{
		#region CTOR

		public SaleTypeByOneOrMoreTypesFilter( ISaleTypeMap mapper, params SaleType[] types )
			: base( mapper )
		{
			this._types = types;
		}

		#endregion

		#region Overrides of Mapper<XElement>

		/// <summary>
		/// Фильтрует разобранные элементы.
		/// </summary>
		/// <returns>Разобранные элементы.</returns>
		public override IEnumerable<XElement> GetElements()
		{
			// Each type's ToString() is compared with the name attribute using invariant culture,
			// ignoring case, so a difference only in letter case still matches. Any stops at the
			// first hit, and an empty types array keeps nothing.
			return
				from element in this._mapper.GetElements()
				where this._types.Any(
					t => t.ToString().Equals( element.GetAttribute("name", string.Empty), System.StringComparison.InvariantCultureIgnoreCase) )
				select element;
		}

		#endregion

		private readonly SaleType[] _types;
	}
}
