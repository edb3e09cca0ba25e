/*
 * Maps a numeric tender kind to an object that describes and values a tender line. The registry is
 * built by reflection from the public fields of TenderKinds, and the explicit int conversion
 * returns the first registered kind with a matching Kind. Payment and OriginalPayment defer both
 * description and amount to TenderCode, Allowance only its amount; the other kinds return fixed
 * text or their own rule.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public abstract class TenderKind
    {
        /// <summary>
        /// The query is not materialized, so GetFields and GetValue run again on each enumeration,
        /// that is on each cast; GetValue(null) needs every public field of TenderKinds to be
        /// static and hold a TenderKind.
        /// </summary>
        static readonly IEnumerable<TenderKind> _kindTypes =
            typeof (TenderKinds).GetFields().Select(x => (TenderKind) x.GetValue(null));

        public abstract int Kind { get; }

        public abstract string GetDescription(ItemTenderView item);

        /// <summary>
        /// Returns null when no registered kind has that number; when several share it, the first
        /// field returned by GetFields wins.
        /// </summary>
        public static explicit operator TenderKind(int kind)
        {
            return _kindTypes.FirstOrDefault(x => x.Kind == kind);
        }

        /// <summary>
        /// The default amount is the line's own Amount; Payment, Allowance, OriginalPayment and
        /// Reversal replace it.
        /// </summary>
        public virtual decimal GetAmount(ItemTenderView item)
        {
            return item.Amount;
        }
    }

    public class Payment : TenderKind
    {
        public override int Kind
        {
            get { return 0; }
        }

        public override string GetDescription(ItemTenderView item)
        {
            return TenderCode.GetTenderCode(item.Code).GetDescription(item);
        }

        public override decimal GetAmount(ItemTenderView item)
        {
            return TenderCode.GetTenderCode(item.Code).GetAmount(item);

        }
    }

    public class Allowance : TenderKind
    {
        public override int Kind
        {
            get { return 1; }
        }

        public override string GetDescription(ItemTenderView item)
        {
            // Code 0 gives the fixed text "Discount"; any other code gives the translated discount
            // message.
            return item.Code == 0 ? "Discount" : I18NTranslations.MSG_SL_DISCOUNT;
        }

        public override decimal GetAmount(ItemTenderView item)
        {
            return TenderCode.GetTenderCode(item.Code).GetAmount(item);
        }
    }

    public class CrewMeal : TenderKind
    {
        public override int Kind
        {
            get { return 2; }
        }

        public override string GetDescription(ItemTenderView item)
        {
            return "Employee meal discount";
        }
    }

    public class ManagerMeal : TenderKind
    {
        public override int Kind
        {
            get { return 3; }
        }

        public override string GetDescription(ItemTenderView item)
        {
            return "Manager meal discount";
        }
    }

    public class Change : TenderKind
    {
        public override int Kind
        {
            get { return 4; }
        }

        public override string GetDescription(ItemTenderView item)
        {
            return "Change";
        }
    }

    public class KeepChange : TenderKind
    {
        public override int Kind
        {
            get { return 5; }
        }

        public override string GetDescription(ItemTenderView item)
        {
            return "Excess";
        }
    }

    public class BillabeRefund : TenderKind
    {
        public override int Kind
        {
            get { return 6; }
        }

        public override string GetDescription(ItemTenderView item)
        {
            return "Billabe Sales";
        }
    }

    public class DiscountCoupon : TenderKind
    {
        public override int Kind
        {
            get { return 8; }
        }

        public override string GetDescription(ItemTenderView item)
        {
            // Describes the line through tender code -1, whatever the line's own Code is.
            return TenderCode.GetTenderCode(-1).GetDescription(item);
        }
    }

    public class OriginalPayment : TenderKind
    {
        public override int Kind
        {
            get { return 9; }
        }

        public override string GetDescription(ItemTenderView item)
        {
            return TenderCode.GetTenderCode(item.Code).GetDescription(item);
        }

        public override decimal GetAmount(ItemTenderView item)
        {
            return TenderCode.GetTenderCode(item.Code).GetAmount(item);
        }
    }

    public class Reversal : TenderKind
    {
        public override int Kind
        {
            get { return 10; }
        }

        public override string GetDescription(ItemTenderView item)
        {
            // Matching SourceCode and Code give "Reversal - " plus the original description;
            // differing codes give "Reversal failure".
            return item.SourceCode != item.Code ? "Reversal failure" : string.Format("Reversal - {0}", item.OriginalDescription);
        }

        public override decimal GetAmount(ItemTenderView item)
        {
            // A matched reversal counts as 0, while a failed one negates the amount, e.g. 4.50
            // becomes -4.50.
            return item.SourceCode == item.Code ? decimal.Zero : (item.Amount * -1);
        }
    }
}
