/*
 * Base class for receipt order types. A subclass decides through IsDataType whether it applies to
 * a view and its tenders, and can override the header and footer messages, the total label and the
 * show flags. The defaults print no extra messages, show every section, add a tax-exempt banner
 * when the tax mode is Exempt, and make sure the tender list has a change line. The tax mode must
 * be set through SetTaxMode before the header is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public abstract class OrderType
    {
        protected TaxMode _taxMode;
        /// <summary>
        /// Indexed by view type: 0 is Eat-In, 1 is Take-Out and 2 is Other; any other index throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static string[] _totalLabels = new[] { "Eat-In", "Take-Out", "Other" };

        internal abstract bool IsDataType(View view, IEnumerable<ItemTenderView> itemTenderViews);

        public virtual string GetBeforeHeaderMessage()
        {
            return string.Empty;
        }

        public virtual string GetAfterHeaderMessage()
        {
            // The result always starts with a newline; an exempt sale adds a bold banner line
            // after it.
            return Environment.NewLine
                    + (_taxMode == TaxMode.Exempt
                        ? ($"<@BoldOn>       **** TAX EXEMPT SALE ****       <@BoldOff>{Environment.NewLine}")
                        : string.Empty);
        }

        public virtual string GetTotalLabel(int viewType)
        {
            // For example, view type 1 gives "Take-Out Total".
            return GetSaleType(viewType) + " Total";
        }

        public virtual string GetSaleType(int viewType)
        {
            return _totalLabels[viewType];
        }

        public virtual string GetAfterChangeMessage(string orderId = "")
        {
            return string.Empty;
        }

        public virtual string GetOverringMessage(string orderId = "")
        {
            return string.Empty;
        }

        public virtual string GetStoreCopyMessage(string orderId= "")
        {
            return string.Empty;
        }

        public virtual bool ShowSide()
        {
            return true;
        }

        public virtual bool ShowOrder()
        {
            return true;
        }

        public virtual bool ShowOrbNumber()
        {
            return true;
        }

        public virtual bool ShowCash()
        {
            return true;
        }

        public virtual IEnumerable<ItemTenderView> GetTenderItems(IEnumerable<ItemTenderView> itemTenderViews, string selectedCurrency)
        {
            // If no tender is of kind CHANGE, a zero-amount change line in the selected currency
            // is appended; otherwise the list is returned as given.
            if (!itemTenderViews.Any(c => (TenderKind)c.Kind == TenderKinds.CHANGE))
            {
                return itemTenderViews.Concat(new[] { new ItemTenderView(selectedCurrency, 0, 0m, TenderKinds.CHANGE, string.Empty, 0, 0, string.Empty) });
            }

            return itemTenderViews;
        }

        //If is kiosk(the returned value will be true), check if user selected no receipts, if so return false to avoid printing the slip
        public virtual bool ShowPrintSlipForKiosk(string isPrintSlip, bool isKiosk)
        {
            var result = false;

            // A null or unparsable value leaves result false; the parse accepts "true" in any
            // letter case.
            bool.TryParse(isPrintSlip, out result);

            return result && isKiosk;
        }

        public void SetTaxMode(TaxMode taxMode)
        {
            // Read by GetAfterHeaderMessage; OrderService.Create calls this before returning the
            // instance.
            _taxMode = taxMode;
        }
    }
}
