/*
 * Maps numeric tender codes to shared TenderCode instances that supply a receipt description and
 * amount for a tender line. Codes 6, 10, 11, 12 and 13 override the description; a code without
 * its own field falls back to Common (code -1), which prints the original description with a
 * quantity. Lookup goes through the explicit int conversion, which GetTenderCode also uses.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public abstract class TenderCode
    {
        /// <summary>
        /// GetFields returns only public fields, so this private one is excluded; Select is
        /// deferred, so the fields are read at each lookup, after all static initializers have run,
        /// rather than while they are still null.
        /// </summary>
        private static readonly IEnumerable<TenderCode> _codeTypes = typeof(TenderCode).GetFields()
                                                  .Select(x => (TenderCode)x.GetValue(null));

        public static readonly TenderCode CODE_ZERO = new CodeZero();

        public static readonly TenderCode CODE_SIX = new CodeSix();

        public static readonly TenderCode CODE_TEN = new CodeTen();

        public static readonly TenderCode CODE_ELEVEN = new CodeEleven();

        public static readonly TenderCode CODE_TWELVE = new CodeTwelve();

        public static readonly TenderCode CODE_THIRTEEN = new CodeThirteen();

        public static readonly TenderCode COMMON = new Common();

        public abstract int Code { get; }

        public static explicit operator TenderCode(int code)
        {
            // Common's code -1 satisfies the predicate for any input, so the result depends on
            // field order: with declaration order a known code meets its own field first and any
            // other, e.g. 7, returns Common. Reflection repeats on every call.
            return _codeTypes.FirstOrDefault(x => x.Code == code || x.Code == -1);
        }

        public virtual string GetDescription(ItemTenderView Item)
        {
            return "Cash Tendered";
        }

        public virtual decimal GetAmount(ItemTenderView Item)
        {
            return Item.Amount;
        }

        public static TenderCode GetTenderCode(int code)
        {
            return (TenderCode)code;
        }

        private string FormatDescriptionByCurrency(ItemTenderView item)
        {
            // A currency name such as "EUR" gives "EUR  (in USD)"; the value "OFF" gives the
            // generic foreign-currency label.
            return item.SelectedCurrency != "OFF" ?
                item.SelectedCurrency + "  (in USD)" :
                "FOREIGN CUR (in USD)";
        }

        #region internal private class

        private class CodeZero : TenderCode
        {
            public override int Code { get { return 0; } }
        }

        private class CodeSix : TenderCode
        {
            public override int Code { get { return 6; } }

            public override string GetDescription(ItemTenderView Item)
            {
                return "Billable Sales";
            }
        }

        private class CodeTen : TenderCode
        {
            public override int Code { get { return 10; } }

            public override string GetDescription(ItemTenderView Item)
            {
                return Item.OriginalDescription;
            }
        }

        private class CodeEleven : TenderCode
        {
            public override int Code { get { return 11; } }

            public override string GetDescription(ItemTenderView Item)
            {
                // Quantity 3 gives the description followed by " 3"; a quantity of 1 or less
                // leaves a trailing space.
                return $"{Item.OriginalDescription} {(Item.Quantity > 1 ? Item.Quantity.ToString() : string.Empty )}";
            }
        }

        private class CodeTwelve : TenderCode
        {
            public override int Code { get { return 12; } }

            public override string GetDescription(ItemTenderView Item)
            {
                return FormatDescriptionByCurrency(Item);
            }
        }

        private class CodeThirteen : TenderCode
        {
            public override int Code { get { return 13; } }

            public override string GetDescription(ItemTenderView Item)
            {
                return FormatDescriptionByCurrency(Item);
            }
        }

        private class Common : TenderCode
        {
            public override int Code { get { return -1; } }

            public override string GetDescription(ItemTenderView Item)
            {
                return $"{Item.OriginalDescription} {(Item.Quantity > 1 ? Item.Quantity.ToString() : string.Empty )}";
            }
        }
        #endregion
    }
}
