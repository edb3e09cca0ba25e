/*
 * Wraps an IDepositMap and keeps only the elements whose integer id attribute appears in the given
 * ids.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
	public sealed class DepositByIdFilter : Filter, IDepositMap
	{
		#region CTOR

		public DepositByIdFilter( IDepositMap mapper, params int[] ids )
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
			// The id attribute is read with 0 passed as the default value. For example, ids {1, 3}
			// keep id="3" and drop id="2", and an empty ids array keeps nothing.
			return
				from element in this._mapper.GetElements()
				where this._ids.Contains(element.GetAttribute("id", 0))
				select element;
		}

		#endregion

		private readonly int[] _ids;
	}
}
