/*
 * Converts each Component child of an XElement into a ProductDbComponent. ToComponents walks the
 * children lazily, ToComponent reads each field from a named child element, and components whose
 * ProductCode does not parse come back as null and are filtered out.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.ProductsDb;

namespace ZaldeVio.Plugin.ProductsDb.Extensions.Model
{
	internal static class ProductComponentXElementExtensions
	{
		public static IEnumerable<ProductDbComponent> ToComponents(this XElement element)
		{
			// A null element gives a null sequence here, which goes through NullAsEmpty before the
			// Select; the Where drops the nulls that ToComponent returns for codeless components.
			return (element
				?.Elements("Component"))
				.NullAsEmpty()
				.Select(ToComponent)
				.Where(component => component != null);
		}

		private static ProductDbComponent ToComponent(this XElement element)
		{
			var componentCode = element.GetComponentCode();
			// Without a parsed product code the component has no key, so it is skipped rather than
			// built with a default code.
			if (!componentCode.HasValue)
			{
				return null;
			}

			return new ProductDbComponent
			{
				Code = componentCode.Value,
				DefaultQuantity = element.Element("DefaultQuantity").GetIntegerValueOrDefault(),
				MaxQuantity = element.Element("MaxQuantity").GetIntegerValueOrDefault(),
				MinQuantity = element.Element("MinQuantity").GetIntegerValueOrDefault(),
				CostInclusive = element.Element("CostInclusive").GetBooleanValueOrDefault(true),
				FlexibleChoice = element.Element("FlexibleChoice").GetBooleanValueOrDefault(),
				ReferenceProduct = element.Element("ReferenceProduct").GetLongValueOrDefault(),
				ChargeThreshold = element.Element("ChargeThreshold").GetIntegerValueOrDefault(),
			};
		}

		private static int? GetComponentCode(this XElement element)
		{
			var productCodeElement = element.Element("ProductCode");
			// A missing ProductCode element yields null; otherwise the result is whatever
			// ToNullableInteger gives for its text.
			return productCodeElement?.Value.ToNullableInteger();
		}
	}
}
