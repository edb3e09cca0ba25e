/*
 * Builds read-only product and tax records from the PRODS request data of a compose context.
 * ProductModel.MapFrom turns each ProductInfo element into a product with its code, its short
 * name, and the entry and price of its EATIN and TAKEOUT pricing, then keeps only codes below
 * 10000000. TaxModel.MapFrom does the same for each TaxType under TaxTable, reading an id, a
 * rounding kind and a rate. Both constructors are private, so the MapFrom methods are the only way
 * to create instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ActiveProducts
{
    public class ProductModel
    {
        private ProductModel(XElement element)
        {

            var prices = element.Elements("PriceList").Elements("Pricing");
            // Price codes are matched case-insensitively and the first matching Pricing element
            // wins, so a second EATIN entry is ignored.
            var eatIn = prices.FirstOrDefault(e => e.GetAttribute("priceCode", null)
                                          .Equals("EATIN", StringComparison.InvariantCultureIgnoreCase));
            var takeOut = prices.FirstOrDefault(e => e.GetAttribute("priceCode", null)
                                           .Equals("TAKEOUT", StringComparison.InvariantCultureIgnoreCase));

            Code = element.GetAttribute("id", null);
            ShortName = element.GetAttribute("shortName", null);
            EatInEntry = eatIn.GetAttribute("entry", null).Right(2);
            TakeoutEntry = takeOut.GetAttribute("entry", null).Right(2);
            EatInPrice = eatIn.GetAttribute("price", default(Decimal));
            TakeoutPrice = takeOut.GetAttribute("price", default(Decimal));
        }

        public string Code { get; private set; }
        public string ShortName { get; private set; }
        public string EatInEntry { get; private set; }
        public string TakeoutEntry { get; private set; }
        public decimal EatInPrice { get; private set; }
        public decimal TakeoutPrice { get; private set; }

        public static IEnumerable<ProductModel> MapFrom(ComposeContext context)
        {
            // Every ProductInfo element is constructed before the filter runs, and int.Parse
            // throws on a non-numeric id. A code of 12345 is kept, while 10000000 and above are
            // dropped. ToList runs the query once, so callers get a fixed list.
            return
                context.GetData(RequestDataType.PRODS)
                .Elements("ProductInfo")
                .Select(element => new ProductModel(element)).Where(c => int.Parse(c.Code) < 10000000).ToList();
        }
    }

    public class TaxModel
    {
        private TaxModel(XElement element)
        {
            Id = element.GetElement("TaxId", null).Right(2);
            // Enum.Parse reads the Rounding text as a RoundType member name or number and throws
            // if it matches neither. The resulting enum value is stored as an int.
            RoundId = (int)Enum.Parse(typeof(RoundType), element.GetElement("Rounding", null));
            Rate = element.GetElement("TaxRate", default(Decimal));
        }

        public string Id { get; private set; }
        public int RoundId { get; private set; }
        public decimal Rate { get; private set; }

        public static IEnumerable<TaxModel> MapFrom(ComposeContext context)
        {
            return
                context.GetData(RequestDataType.PRODS)
                .Elements("TaxTable")
                .Elements("TaxType")
                .Select(element => new TaxModel(element)).ToList();
        }
    }
}
