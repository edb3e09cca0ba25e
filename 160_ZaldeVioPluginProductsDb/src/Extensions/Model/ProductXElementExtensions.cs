/*
 * Converts a product database XML element into a sequence of Product objects, one per distinct
 * product code. The public ToProducts groups the Product child elements by their ProductCode,
 * looks up each code's localized names, and builds the product from the last element in each
 * group. ToProduct reads attributes and child elements through small Get/To helpers, each of which
 * falls back to a default, null or empty collection when the XML is missing or not convertible.
 * Names, class and sales-type lookups share one case-insensitive comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Framework;
using ZaldeVio.Plugin.ProductsDb.Globalization;

namespace ZaldeVio.Plugin.ProductsDb.Extensions.Model
{
    internal static class ProductXElementExtensions
    {
        /// <summary>
        /// Invariant-culture, case-insensitive comparer shared by the class lookup, the
        /// CUSTOMER_CHOICE_MEAL tag check and the sales-type dictionaries.
        /// </summary>
        private static readonly StringComparer IgnoreCase = StringComparer.InvariantCultureIgnoreCase;

        /// <summary>
        /// Maps the productClass attribute text to ProductDbClass regardless of case, so
        /// "value_meal" and "Value_Meal" both give ValueMeal.
        /// </summary>
        private static readonly Dictionary<string, ProductDbClass> ProductClassLookup = new Dictionary<string, ProductDbClass>(IgnoreCase)
        {
            { "Raw_Item", ProductDbClass.Item },
            { "Product", ProductDbClass.Product },
            { "Value_Meal", ProductDbClass.ValueMeal },
            { "Choice", ProductDbClass.Choice },
            { "Group", ProductDbClass.Group },
            { "Comment", ProductDbClass.Comment },
            { "Option", ProductDbClass.Option },
            { "Non_Food_Product", ProductDbClass.NonFoodProduct },
            { "Coupons", ProductDbClass.Coupon },
            { "Promotion", ProductDbClass.Promotion },
            { "Other_Receipts", ProductDbClass.OtherReceipts },
            { "Undefined_Kind", ProductDbClass.Undefined },
        };

        /// <summary>
        /// Entry point; a null element gives an empty sequence rather than null. Products are built
        /// lazily as the result is enumerated.
        /// </summary>
        public static IEnumerable<Product>? ToProducts(this XElement? element, string[] locales, Dictionary<int, Dictionary<string, ProductDbName>> names)
        {
            return element?
                .Elements("Product")
                .ToProducts(locales, names)
                   ?? Enumerable.Empty<Product>();
        }

        /// <summary>
        /// Iterator, so grouping and conversion run only when the caller enumerates. Elements whose
        /// product code comes back null, such as those with no ProductCode child, are dropped. When
        /// several elements share a code, only the last one in document order is converted. For
        /// example, two entries with code 120 yield a single product taken from the second.
        /// </summary>
        private static IEnumerable<Product>? ToProducts(this IEnumerable<XElement>? elements, string[] locales, Dictionary<int, Dictionary<string, ProductDbName>> names)
        {
            foreach (var @group in elements
                .GroupBy(GetProductCode)
                .Where(group => @group.Key != null))
            {
                var productCode = @group.Key!.Value;
                // Takes the name dictionary stored in names for this code, or one from
                // GetEmptyProductNames when the code has no entry, and passes it on as the
                // product's Names.
                var localizedName = names.GetOrCreateValue(productCode, GetEmptyProductNames);
                // Chooses the name record used for the flat DtName, LongName and ShortName fields
                // from the per-locale names, guided by the locale list; it may be null, in which
                // case those fields stay null.
                var defaultName = locales.FirstOrDefault(localizedName);

                yield return Enumerable
                    .Last(@group)
                    .ToProduct(productCode, defaultName, localizedName);
            }
        }

        private static int? GetProductCode(this XElement element)
        {
            var code = element.Element("ProductCode");

            return code?.Value.ToNullableInteger();
        }

        /// <summary>
        /// Tags and custom parameters are read first because CustomerChoice needs the tags and
        /// SmartRouting needs the custom parameters. Every list-valued property is materialized
        /// with ToList, so the product does not hold lazy queries over the XML.
        /// </summary>
        private static Product? ToProduct(this XElement element, int productCode, ProductDbName? defaultName, Dictionary<string, ProductDbName> names)
        {
            var customParameters = element.GetCustomParameters();
            var tags = element
                .Elements("Tags")
                .Elements("Tag")
                .Select(tag => tag.Value)
                .Where(tag => !string.IsNullOrWhiteSpace(tag))
                .ToList();

            return new Product
            {
                Code = productCode,
                Names = names,
                DtName = defaultName?.DtName,
                LongName = defaultName?.LongName,
                ShortName = defaultName?.ShortName,
                Tags = tags,
                CustomData = customParameters,
                Salable = element.Attribute("salable").GetBooleanValueOrDefault(false),
                Secondary = element.Element("Secondary").GetBooleanValueOrDefault(false),
                SaleTypes = element.GetSalesTypes(),
                StatusCode = element.GetStatusCode(),
                FamilyGroup = element.Element("FamilyGroup")?.Value,
                StationGroup = element.Element("StationGroup")?.Value,
                ProductClass = element.GetProductClass(),
                Prices = element.Element("PriceList").ToPrices().ToList(),
                ContainerVM = element.Element("ContainerVM").GetBooleanValueOrDefault(false),
                Presentation = element.GetPresentation(),
                SizeSelection = element.GetSizes().ToList(),
                CustomerChoice = element.GetCustomerChoice(tags),
                TimeRestrictions = element.GetTimeRestrictions().ToList(),
                FulfillmentPriorityForCcm = element.GetFulfillmentPriorityForCcm(),
                ChoicesList = element.Element("Choices").ToComponents().ToList(),
                CanAddsList = element.Element("CanAdds").ToComponents().ToList(),
                CommentsList = element.Element("Comments").ToComponents().ToList(),
                CompositionList = element.Element("Composition").ToComponents().ToList(),
                AutoCondimentsList = element.Element("AutoCondiments").ToComponents().ToList(),
                Distribution = element.GetDistribution().ToList(),
                ProductionData = element.Element("Production").ToProduction(),
                SmartRoutingList = element.Element("SmartRouting").ToSmartRouting(customParameters),
            };
        }

        /// <summary>
        /// A missing statusCode attribute, or one whose conversion gives null, falls back to Build.
        /// </summary>
        private static ProductDbStatusCode GetStatusCode(this XElement element)
        {
            var status = element.Attribute("statusCode");

            return status?.Value.ToNullableStatusCode() ?? ProductDbStatusCode.Build;
        }

        /// <summary>
        /// Absent attribute or text not in ProductClassLookup both give Undefined.
        /// </summary>
        private static ProductDbClass GetProductClass(this XElement element)
        {
            var @class = element.Attribute("productClass")?.Value;

            if (@class == null)
            {
                return ProductDbClass.Undefined;
            }

            return !ProductClassLookup.TryGetValue(@class, out var value)
                ? ProductDbClass.Undefined
                : value;
        }

        /// <summary>
        /// Collects each Parameter's name and value attributes into CustomData. Parameters with a
        /// missing or blank name are skipped. A missing value attribute is stored as null. Without
        /// a CustomParameters element the result is an empty CustomData, not null.
        /// </summary>
        private static CustomData GetCustomParameters(this XElement element)
        {
            var data = new CustomData();
            var parameters = element.Element("CustomParameters")?.Elements("Parameter");

            if (parameters == null)
            {
                return data;
            }

            foreach (var parameter in parameters)
            {
                var name = parameter.Attribute("name")?.Value;

                if (string.IsNullOrWhiteSpace(name))
                {
                    continue;
                }

                var value = parameter.Attribute("value")?.Value;

                data[name] = value;
            }

            return data;
        }

        /// <summary>
        /// Values from 0 to 998 are kept; anything else, including a missing element, becomes 999.
        /// For example, 5 stays 5, while -1 and 1200 both become 999.
        /// </summary>
        private static int GetFulfillmentPriorityForCcm(this XElement element)
        {
            var fulfillmentPriority = element.Element("FulfillmentPriorityForCCM").GetIntegerValueOrDefault(999);

            return fulfillmentPriority is >= 0 and < 999 ? fulfillmentPriority : 999;
        }

        /// <summary>
        /// Only products tagged CUSTOMER_CHOICE_MEAL, in any case, get a customer-choice record;
        /// other products get null. tags is the non-null list built in ToProduct.
        /// </summary>
        private static ProductDbCustomerChoice? GetCustomerChoice(this XElement element, IEnumerable<string>? tags)
        {
            if (!tags!.Contains("CUSTOMER_CHOICE_MEAL", IgnoreCase))
            {
                return null;
            }

            return new ProductDbCustomerChoice
            {
                IsCcmProduct = true,
                Priority = element.GetAutoBundlingPriority(),
            };
        }

        /// <summary>
        /// Unlike the fulfillment priority, the accepted range here is 1 to 999. For example, 0 or
        /// a missing attribute becomes 999, while 999 itself is kept.
        /// </summary>
        private static int GetAutoBundlingPriority(this XElement element)
        {
            var autoBundlingPriority = element.Attribute("autoBundlingPriority").GetIntegerValueOrDefault(999);

            return autoBundlingPriority is > 0 and <= 999 ? autoBundlingPriority : 999;
        }

        /// <summary>
        /// Returns null when there is no Presentation element; otherwise each image name is null
        /// when its own child element is absent.
        /// </summary>
        private static ProductDbPresentation? GetPresentation(this XElement element)
        {
            var presentation = element.Element("Presentation");

            if (presentation == null)
            {
                return null;
            }

            return new ProductDbPresentation
            {
                LargeMedia = presentation.Element("CSOLargeImageName")?.Value,
                SmallMedia = presentation.Element("CSOSmallImageName")?.Value,
                GrillMedia = presentation.Element("CSOGrillImageName")?.Value,
                DimensionMedia = presentation.Element("CSODimensionImageName")?.Value,
            };
        }

        /// <summary>
        /// Lazy sequence of Distribution/Point texts, skipping blank ones; ToProduct materializes
        /// it.
        /// </summary>
        private static IEnumerable<string> GetDistribution(this XElement element)
        {
            return element
                .Elements("Distribution")
                .Elements("Point")
                .Select(point => point.Value)
                .Where(point => !string.IsNullOrWhiteSpace(point));
        }

        private static IEnumerable<ProductDbTimeRange> GetTimeRestrictions(this XElement element)
        {
            return element
                .Elements("TimeRestrictions")
                .Elements("AllowedTime")
                .Select(ToTimeRange)
                .Where(range => range != null);
        }

        /// <summary>
        /// Both endTime and startTime must convert, or the whole range is discarded. End is checked
        /// first, so a range missing only its start still yields null.
        /// </summary>
        private static ProductDbTimeRange? ToTimeRange(this XElement element)
        {
            var end = element.Attribute("endTime")?.Value.ToNullableTimeSpan();

            if (end == null)
            {
                return null;
            }

            var start = element.Attribute("startTime")?.Value.ToNullableTimeSpan();

            if (start == null)
            {
                return null;
            }

            return new ProductDbTimeRange
            {
                End = end.Value,
                Start = start.Value,
            };
        }

        private static IEnumerable<ProductDbSize> GetSizes(this XElement element)
        {
            return element
                .Elements("SizeSelection")
                .Elements("Size")
                .Select(ToSize)
                .Where(size => size != null);
        }

        /// <summary>
        /// A size without a convertible code is discarded. A missing entry attribute becomes 0.
        /// ShowDimensionToCustomer stays null when the attribute is absent, so it carries three
        /// states.
        /// </summary>
        private static ProductDbSize? ToSize(this XElement element)
        {
            var code = element.Attribute("code")?.Value.ToNullableLong();

            if (code == null)
            {
                return null;
            }

            return new ProductDbSize
            {
                Code = code.Value,
                Entry = element.Attribute("entry").GetIntegerValueOrDefault(0),
                ShowDimensionToCustomer = element.Attribute("showDimensionToCustomer")?.Value.ToNullableBoolean(),
            };
        }

        /// <summary>
        /// With no SalesType element the dictionary is empty. Otherwise it always holds eatin,
        /// other and takeout, each false when its attribute is missing. The keys are looked up
        /// without regard to case.
        /// </summary>
        private static Dictionary<string, bool> GetSalesTypes(this XElement element)
        {
            var salesType = element.Element("SalesType");

            return salesType == null
                ? new Dictionary<string, bool>(3, IgnoreCase)
                : new Dictionary<string, bool>(3, IgnoreCase)
                {
                    { "eatin", salesType.Attribute("eatin").GetBooleanValueOrDefault(false) },
                    { "other", salesType.Attribute("other").GetBooleanValueOrDefault(false) },
                    { "takeout", salesType.Attribute("takeout").GetBooleanValueOrDefault(false) },
                };
        }

        /// <summary>
        /// Factory for codes with no entry in the names map; the dictionary is keyed through
        /// LocaleComparer.Instance.
        /// </summary>
        private static Dictionary<string, ProductDbName> GetEmptyProductNames()
        {
            return new(LocaleComparer.Instance);
        }
    }
}
