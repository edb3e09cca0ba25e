/*
 * Wraps another ICashMap and passes on only the elements whose netAmount attribute, read as a
 * decimal, is zero. Filtering happens lazily each time GetElements is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
	public sealed class CashWithZeroNetAmountFilter : Filter, ICashMap
	{
		#region CTOR

		public CashWithZeroNetAmountFilter( ICashMap mapper )
			: base( mapper )
		{
		}

		#endregion

		#region Overrides of Mapper<XElement>

		/// <summary>
		/// Фильтрует разобранные элементы.
		/// </summary>
		/// <returns>Разобранные элементы.</returns>
		public override IEnumerable<XElement> GetElements()
		{
			// The netAmount attribute is read with 0.00m passed as the default value, and decimal
			// equality ignores scale, so netAmount="0" and "0.000" both count as zero, while
			// "0.01" does not.
			return
				from element in this._mapper.GetElements()
				where element.GetAttribute("netAmount", 0.00m).Equals(0.00m)
				select element;
		}

		#endregion
	}
}
