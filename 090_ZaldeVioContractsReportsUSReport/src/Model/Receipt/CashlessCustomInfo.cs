/*
 * Gathers cashless reversal figures and card lines for a receipt from a custom-info report. The
 * first constructor looks up three named entries for the pending count, reversed amount and
 * refunded amount, then builds the card list through Cashless. The second constructor only keeps a
 * custom data map.
 */
using System.Linq;
using System.Collections.Generic;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class CashlessCustomInfo
    {
        private ICustomDataMap customDataMap;
        public IEnumerable<CashlessModel> CardInformation { get; set; }
        public decimal TotalReversal { get; private set; }
        public decimal ReversalRefund { get; private set; }
        public int ReversalPending { get; private set; }

        public CashlessCustomInfo(ICustomInfoMap mapper)
        {
            var customInfoReport = mapper.Info();

            // The name test is a substring match and takes the first hit; if no entry matches, the
            // property keeps its default of 0.
            var valueReversalPending = customInfoReport.GetElements().FirstOrDefault(c => c.GetAttribute("name").Contains("CASHLESS_REVERSAL_PENDING"));
            if (valueReversalPending != null)
            {
                ReversalPending = valueReversalPending.GetAttribute("value", 0);
            }

            var valueReversalAmt = customInfoReport.GetElements().FirstOrDefault(c => c.GetAttribute("name").Contains("CASHLESS_REVERSAL_AMT"));
            if (valueReversalAmt != null)
            {
                TotalReversal = valueReversalAmt.GetAttribute("value", 0.00M);
            }

            var valueReversalRefund = customInfoReport.GetElements().FirstOrDefault(c => c.GetAttribute("name").Contains("CASHLESS_REVERSAL_REFUND"));
            if (valueReversalRefund != null)
            {
                ReversalRefund = valueReversalRefund.GetAttribute("value", 0.00M);
            }

            // The report object is passed to Cashless as its mapper, so the card lines come from
            // CashlessReduce over this same custom-info data.
            CardInformation = new Cashless(customInfoReport).CashlessItems;
        }
        
        /// <summary>
        /// Only stores the map: the reversal values stay 0 and CardInformation stays null unless it
        /// is assigned later.
        /// </summary>
        public CashlessCustomInfo(ICustomDataMap customDataMap)
        {
            this.customDataMap = customDataMap;
         }
    }
}
