/*
 * Defines the receipt variants as shared OrderType instances, each a private subclass that
 * overrides IsDataType to recognise matching sales data and overrides hooks for banners, signature
 * blocks, labels and which sections print. Matching looks at the view's sale status, transaction
 * kind or customer nickname, or at tender codes. Banners use paired <@...On>/<@...Off> formatting
 * tags and close their styles in reverse order of opening. Common's IsDataType always returns
 * false, so that variant is never recognised from data.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class OrderTypes
    {
        /// <summary>
        /// The subclasses are private, so these six static readonly fields are the only instances
        /// of them that can exist.
        /// </summary>
        public static readonly OrderType BILLABLE_SALES = new BillableSales();

        public static readonly OrderType OVERRING = new Overring();

        public static readonly OrderType WASTE = new Waste();

        public static readonly OrderType REFUND = new Refund();

        public static readonly OrderType COMMON = new Common();

        public static readonly OrderType UBEREATS_SALES = new UberEatsSales();

        /// <summary>
        /// Recognised when any tender line carries code 6; its after-change text adds customer,
        /// cashier and manager signature lines plus address and phone blanks.
        /// </summary>
        private class BillableSales : OrderType
        {
            internal override bool IsDataType(View view, IEnumerable<ItemTenderView> itemTenderViews)
            {
                // The int code goes through TenderCode's explicit conversion; with fields
                // reflected in declaration order, code 6 returns the CODE_SIX instance itself and
                // any other code returns a different instance, so reference equality decides the
                // match.
                return itemTenderViews.Any(x => (TenderCode)x.Code == TenderCode.CODE_SIX);
            }

            public override string GetAfterChangeMessage(string orderId = "")
            {
                var bilder = new StringBuilder();

                bilder.AppendLine();
                bilder.AppendLine();
                bilder.AppendLine("Customer");
                bilder.AppendLine("Signature:_________________________");
                bilder.AppendLine();
                bilder.AppendLine("Cashier");
                bilder.AppendLine("Signature:_________________________");
                bilder.AppendLine();
                bilder.AppendLine("Manager");
                bilder.AppendLine("Signature:_________________________");
                bilder.AppendLine();
                bilder.AppendLine("Address");
                bilder.AppendLine("___________________________________");
                bilder.AppendLine();
                bilder.AppendLine("Phone #");
                bilder.AppendLine("___________________________________");

                return bilder.ToString();
            }

            public override string GetBeforeHeaderMessage()
            {
                return $"{Environment.NewLine}<@ReverseOn><@BoldOn><@DoubleCharOn> ** BILLABLE SALE ** {Environment.NewLine}<@DoubleCharOff><@BoldOff><@ReverseOff>";
            }
        }

        /// <summary>
        /// Recognised when the sale status says the current or the last sale was voided; it hides
        /// the ORB number, cash and kiosk slip and prints reversal notes instead.
        /// </summary>
        private class Overring : OrderType
        {
            internal override bool IsDataType(View view, IEnumerable<ItemTenderView> itemTenderViews)
            {
                return view.SaleStatus == SaleStatus.SALE_STATUS_CURRENT_SALE_VOIDED || view.SaleStatus == SaleStatus.SALE_STATUS_LAST_SALE_VOIDED;
            }

            public override string GetBeforeHeaderMessage()
            {
                return $"{Environment.NewLine}<@ReverseOn><@BoldOn><@DoubleCharOn> **** OVERRING **** {Environment.NewLine}<@DoubleCharOff><@BoldOff><@ReverseOff>";
            }

            public override string GetAfterChangeMessage(string orderId = "")
            {
                var bilder = new StringBuilder();

                bilder.AppendLine("<@BoldOn> **** ADJUSTMENT NOTE - REVERSAL ****  <@BoldOff>");

                return bilder.ToString();
            }

            public override string GetOverringMessage(string orderId = "")
            {
                var bilder = new StringBuilder();

                // An orderId containing "-1" prints the generic voided line; otherwise the id is
                // embedded, e.g. "1234" gives "Last Sale # 1234 VOIDED****". Contains matches
                // anywhere, so an id such as "7-15" also takes the generic branch, while the
                // default empty id takes the numbered branch with a blank number.
                bilder.AppendLine(orderId.Contains("-1") ? "         **** Sale VOIDED ****         " : $"<@BoldOn>    **** Last Sale # {orderId} VOIDED****     ");
                // Bold is switched off here, closing the bold opened on the line above in the
                // numbered branch.
                bilder.AppendLine(" ADJUSTMENT NOTE - REVERSAL / OVERRING <@BoldOff>");

                return bilder.ToString();
            }

            public override bool ShowOrbNumber()
            {
                return false;
            }

            public override bool ShowCash()
            {
                return false;
            }

            public override bool ShowPrintSlipForKiosk(string isPrintSlip, bool isKiosk)
            {
                return false;
            }
        }

        /// <summary>
        /// Recognised for waste transactions; prints a WASTE banner after the header and suppresses
        /// the side and order sections.
        /// </summary>
        private class Waste : OrderType
        {
            internal override bool IsDataType(View view, IEnumerable<ItemTenderView> itemTenderViews)
            {
                return view.TransactionKind == TransactionKind.TRANS_KIND_WASTE;
            }

            public override string GetAfterHeaderMessage()
            {
                return $"{Environment.NewLine}<@BoldOn>            **** WASTE ****            <@BoldOff>{Environment.NewLine}";
            }

            public override bool ShowSide()
            {
                return false;
            }


            public override bool ShowOrder()
            {
                return false;
            }
        }

        /// <summary>
        /// Recognised for refund transactions; shows the order but hides ORB number, side, cash and
        /// kiosk slip, and adds signature, address, phone and reason blanks to both the
        /// after-change text and the store copy.
        /// </summary>
        private class Refund : OrderType
        {
            internal override bool IsDataType(View view, IEnumerable<ItemTenderView> itemTenderViews)
            {
                return view.TransactionKind == TransactionKind.TRANS_KIND_REFUND;
            }

            public override bool ShowOrder()
            {
                return true;
            }

            public override bool ShowOrbNumber()
            {
                return false;
            }

            public override bool ShowSide()
            {
                return false;
            }

            public override bool ShowCash()
            {
                return false;
            }

            public override string GetTotalLabel(int viewType)
            {
                // The label is the same whatever viewType is passed.
                return "Total Refund";
            }

            public override string GetAfterHeaderMessage()
            {
                return $"{Environment.NewLine}<@ReverseOn><@BoldOn><@DoubleCharOn>  **** REFUND **** {Environment.NewLine}<@DoubleCharOff><@BoldOff><@ReverseOff>{Environment.NewLine}";
            }

            public override string GetAfterChangeMessage(string orderId = "")
            {
                var bilder = new StringBuilder();

                bilder.AppendLine();
                bilder.AppendLine("Authorized");
                bilder.AppendLine("Signature:_________________________");
                bilder.AppendLine();
                bilder.AppendLine("Address");
                bilder.AppendLine("___________________________________");
                bilder.AppendLine();
                bilder.AppendLine("Phone #");
                bilder.AppendLine("___________________________________");
                bilder.AppendLine();
                bilder.AppendLine("Reason");
                bilder.AppendLine("___________________________________");
                bilder.AppendLine();

                return bilder.ToString();
            }


            public override string GetStoreCopyMessage(string orderId = "")
            {
                var bilder = new StringBuilder();

                bilder.AppendLine();
                bilder.AppendLine("___________________________________");
                bilder.AppendLine("Authorized Signature - (Store copy)");
                bilder.AppendLine();
                bilder.AppendLine("Address");
                bilder.AppendLine("___________________________________");
                bilder.AppendLine();
                bilder.AppendLine("Phone #");
                bilder.AppendLine("___________________________________");
                bilder.AppendLine();
                bilder.AppendLine("Reason");
                bilder.AppendLine("___________________________________");
                bilder.AppendLine();

                return bilder.ToString();
            }

            public override IEnumerable<ItemTenderView> GetTenderItems(IEnumerable<ItemTenderView> itemTenderViews, string selectedCurrency)
            {
                // The base selection runs first; of its result only lines whose kind converts to
                // the CHANGE kind remain, so every other tender kind is dropped from a refund.
                return base.GetTenderItems(itemTenderViews, selectedCurrency).Where(c => (TenderKind)c.Kind == TenderKinds.CHANGE);
            }

            public override bool ShowPrintSlipForKiosk(string isPrintSlip, bool isKiosk)
            {
                return false;
            }
        }

        private class Common : OrderType
        {
            internal override bool IsDataType(View view, IEnumerable<ItemTenderView> itemTenderViews)
            {
                return false;
            }
        }

        private class UberEatsSales : OrderType
        {
            public override string GetBeforeHeaderMessage()
            {
                return $"{Environment.NewLine}<@ReverseOn><@BoldOn><@DoubleCharOn> ** UberEATS SALE ** {Environment.NewLine}<@DoubleCharOff><@BoldOff><@ReverseOff>{Environment.NewLine}";
            }

            internal override bool IsDataType(View view, IEnumerable<ItemTenderView> itemTenderViews)
            {
                // Null or empty nicknames fail the first test; otherwise upper-casing makes the
                // comparison ignore case, so "UberEats" and "ubereats" both match, but surrounding
                // spaces do not.
                if (!string.IsNullOrEmpty(view.CustomerNickName) && view.CustomerNickName.ToUpper() == "UBEREATS")
                    return true;
                return false;
            }
        }
    }
}
