/*
 * Plain data record for one action: its name, product codes, quantity, solve choice and mandatory
 * flag, with no behaviour of its own.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZaldeVio.Plugin.AutoBundling
{

    [ExcludeFromCodeCoverage]
    internal class CcmAction
    {
        public static string BundleItemAction = "BundleItem";

        public string ActionName { get; set; }
        public int ProductAddCode { get; set; }
        public int Quantity { get; set; }
        public int SolveChoice { get; set; }
        public bool IsMandatory { get; set; }
        public int ProductItemCode { get; set; }
    }
}
