/*
 * Builds a two-level lookup of product names from Language elements holding ProductName children,
 * keyed first by product code and then by language code. GetFlattenedNames turns the nested XML
 * into flat NameEntry values. ToNamesByProductCode groups those entries by product code, and
 * IndexByLanguageCode groups each product's entries by language using LocaleComparer. Only the
 * last entry per language is converted by ToProductName.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Plugin.ProductsDb.Globalization;

namespace ZaldeVio.Plugin.ProductsDb.Extensions.Model
{
	internal static class ProductNameXElementExtensions
	{
		/// <summary>
		/// A null element gives an empty dictionary; capacity is passed only to the outer
		/// dictionary.
		/// </summary>
		public static Dictionary<int, Dictionary<string, ProductDbName>> ToNamesByProductCode(this XElement element, int capacity)
		{
			if (element == null)
			{
				return new Dictionary<int, Dictionary<string, ProductDbName>>();
			}

			return element.GetFlattenedNames()
			              .GroupBy(entry => entry.ProductCode)
			              .ToDictionary(grouping => grouping.Key, IndexByLanguageCode, capacity);
		}

		private static IEnumerable<NameEntry> GetFlattenedNames(this XElement element)
		{
			foreach (var languageElement in element.Elements("Language"))
			{
				// A Language without a code attribute still contributes its names, filed under the
				// empty-string language key.
				var languageCode = languageElement.Attribute("code")?.Value ?? string.Empty;
				foreach (var nameElement in languageElement.Elements("ProductName"))
				{
					var productCode = nameElement.Element("ProductCode")?.Value.ToNullableInteger();
					if (!productCode.HasValue)
					{
						// Names with a missing or unparsed ProductCode are dropped silently.
						continue;
					}

					yield return new NameEntry(productCode.Value, languageCode, nameElement);
				}
			}
		}

		private static ProductDbName ToProductName(this XElement element)
		{
			return new ProductDbName
			       {
				       DtName = element.Element("DTName")?.Value,
				       CsoName = element.Element("CSOName")?.Value,
				       LongName = element.Element("LongName")?.Value,
				       ShortName = element.Element("ShortName")?.Value,
				       CsoSizeName = element.Element("CSOSizeName")?.Value,
				       CsoGenericName = element.Element("CSOGenericName")?.Value,
			       };
		}

		private static Dictionary<string, ProductDbName> IndexByLanguageCode(IEnumerable<NameEntry> nameEntries)
		{
			var localeComparer = LocaleComparer.Instance;
			// The same comparer is used for grouping and for the resulting dictionary, so lookups
			// match the grouping. Duplicates collapse instead of throwing: if product 10 has two
			// ProductName entries for languages the comparer treats as equal, the later one in
			// document order wins.
			return nameEntries.GroupBy(entry => entry.LanguageCode, localeComparer)
			                  .ToDictionary(
				                  grouping => grouping.Key,
				                  entry => entry.Last()
				                                .ProductName.ToProductName(),
				                  localeComparer);
		}

		/// <summary>
		/// Holds the raw XElement until grouping is done, so only the chosen entry per language is
		/// converted to ProductDbName.
		/// </summary>
		private struct NameEntry
		{
			public NameEntry(int productCode, string languageCode, XElement productName)
			{
				ProductName = productName;
				ProductCode = productCode;
				LanguageCode = languageCode;
			}

			public int ProductCode { get; }

			public string LanguageCode { get; }

			public XElement ProductName { get; }
		}
	}
}
