/*
 * Picks one operator session from a wrapped IOperatorSessionMap: the last element whose logout
 * attribute is null, empty or whitespace. The iterator is lazy, so the source is read again each
 * time the result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
	public sealed class FirstOperatorSessionFilter : Filter, IOperatorSessionMap
	{
		#region CTOR

		public FirstOperatorSessionFilter( IOperatorSessionMap mapper )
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
			// LastOrDefault scans the whole sequence; if no session lacks a logout value, element
			// is null.
			var element =
				this._mapper
					.GetElements()
					.LastOrDefault( c => string.IsNullOrWhiteSpace( c.GetAttribute( "logout", (string) null ) ) );

			// The sequence always holds exactly one item, which is null when nothing matched.
			yield return element;
		}

		#endregion
	}
}
