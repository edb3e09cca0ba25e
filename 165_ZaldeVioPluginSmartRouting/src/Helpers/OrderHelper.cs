/*
 * Builds a display reference for an order from its PosSource, Major and Minor values, shaped by
 * two imported Config settings. DisplayOnlyNumbersInOrder chooses between a bare digit string and
 * an "R"-prefixed form with a dash.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    [Export(typeof (IOrderHelper))]
    public class OrderHelper : IOrderHelper
    {
        [Import] 
        public Config Config { get; set; }

        public string GetOrderReference(Order order)
        {
            // Drops the first three characters and parses the rest as an integer, so leading zeros
            // go. PosSource shorter than three characters, or a non-numeric remainder, throws.
            var posCode = int.Parse(order.PosSource.Substring(3)).ToString();
            var orderCode = order.Major.ToString();
            var digits = Config.NumberOfDigitsInOrderNumber.Value;
            if (digits > 0)
            {
                // Forces exactly digits characters: with 4, 12 becomes "0012" and 12345 keeps its
                // last four, "2345".
                orderCode = orderCode.Length < digits ? orderCode.PadLeft(digits, '0') : orderCode.Substring(orderCode.Length - digits);
            }
            if (!Config.DisplayOnlyNumbersInOrder.Value)
            {
                posCode = posCode.Length < 2 ? posCode.PadLeft(2, '0') : posCode.Substring(posCode.Length - 2);
            }

            // With numbers-only off, PosSource "POS7", Major 12345, 4 digits and Minor 2 give
            // "R07-2345/2". Minor 0 adds no suffix.
            return string.Format(Config.DisplayOnlyNumbersInOrder.Value ? "{0}{1}{2}" : "R{0}-{1}{2}",
                posCode,
                orderCode,
                order.Minor == 0 ? "" : "/" + order.Minor);
        }
    }
}
