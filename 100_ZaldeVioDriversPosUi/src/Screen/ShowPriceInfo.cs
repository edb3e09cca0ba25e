/*
 * Pairs a product code with a price text parsed from a "price|text" property, and converts both
 * into ShowPriceProperties.
 */
using System.Linq;
using ZaldeVio.Contracts.Pos.Models.Screens;

namespace ZaldeVio.Drivers.Pos.Ui.Screen
{
    public class ShowPriceInfo
    {
        private string _property;

        public string ProductCode { get; set; }

        public string PriceProperty
        {
            get { return _property;}
            set
            {
                // "price|1.99" yields "1.99", while "price|", "cost|1.99" and "price|a|b" all
                // yield null. Assigning null throws on Split.
                var splitString = value.Split('|');

                //must be in the format price|text
                if (splitString.Count() != 2 || splitString[0] != "price" || splitString[1] == "")
                {
                    _property = null;
                    return;
                }
                _property = splitString[1];
            }

        }

        public ShowPriceProperties ToShowPriceProperties()
        {
            return new ShowPriceProperties()
            {
                ProductCode = ProductCode,
                Price = PriceProperty
            };
        }

    }
}
