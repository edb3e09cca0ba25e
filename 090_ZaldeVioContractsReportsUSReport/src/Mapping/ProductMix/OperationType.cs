/*
 * Base class for the operation kinds in product-mix data. Each subclass supplies the name matched
 * against the operationType attribute. It may also replace the quantity and amount calculations,
 * which add up the eat-in, take-out and other channels of one product-mix element.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    using System.Xml.Linq;

    using Framework;

    public abstract class OperationType
    {
        public abstract string Name { get; }

        /// <summary>
        /// Quantity is the plain sum of the three channel counts, each read with 0 as the fallback;
        /// for example, 3 eat-in, 2 take-out and 0 other give 5.
        /// </summary>
        public virtual int CalculateQuantity(XElement productMixElement)
        {
            var eatInQuantity = productMixElement.GetAttribute("qtyEatIn", 0);
            var takeOutQuantity = productMixElement.GetAttribute("qtyTakeOut", 0);
            var otherQuantity = productMixElement.GetAttribute("qtyOther", 0);
            return eatInQuantity + takeOutQuantity + otherQuantity;
        }

        public virtual decimal CalculateAmount(XElement productMixElement)
        {
            var netBeforeDiscountEatIn = productMixElement.GetAttribute("netBeforeDiscountEatIn", 0m);
            var netAmountEatIn = productMixElement.GetAttribute("netAmountEatIn", 0m);
            var netBeforeDiscountTakeOut = productMixElement.GetAttribute("netBeforeDiscountTakeOut", 0m);
            var netAmountTakeOut = productMixElement.GetAttribute("netAmountTakeOut", 0m);
            var netBeforeDiscountOther = productMixElement.GetAttribute("netBeforeDiscountOther", 0m);
            var netAmountOther = productMixElement.GetAttribute("netAmountOther", 0m);

            // For each channel, the before-discount amount is used unless it is zero, in which
            // case the net amount is used. For example, eat-in 5.00/4.50, take-out 0/3.00 and
            // other 0/0 give 5.00 + 3.00 + 0 = 8.00.
            var amountEatIn = netBeforeDiscountEatIn != decimal.Zero ? netBeforeDiscountEatIn : netAmountEatIn;
            var amountTakeOut = netBeforeDiscountTakeOut != decimal.Zero ? netBeforeDiscountTakeOut : netAmountTakeOut;
            var amountOther = netBeforeDiscountOther != decimal.Zero ? netBeforeDiscountOther : netAmountOther;

            return amountEatIn + amountTakeOut + amountOther;
        }
    }
}
