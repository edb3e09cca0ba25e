/*
 * Models a whole order through header strings, double totals, and lists of IItem lines, tenders,
 * deposits, fees, tax chains, custom info and unique codes, with timing, reduction and per-kind
 * event detail attached. ITRX_Cashout, ITRX_Overring and ITRX_Refund carry one as order, as do the
 * v1200 TRX_CloseTab, TRX_TabAddAdjustment and TRX_TabSaleAddWave. Every field is settable, and
 * nothing here recomputes the totals from the lines.
 */
using System;
using System.Collections.Generic;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IOrder
    {
        /// <summary>
        /// timestamp and tabTimestamp are strings, so sorting or comparing them depends on a text
        /// format this code does not fix.
        /// </summary>
        String timestamp
        {
            get;
            set;
        }
        String kind
        {
            get;
            set;
        }
        String key
        {
            get;
            set;
        }
        String major
        {
            get;
            set;
        }
        String minor
        {
            get;
            set;
        }
        String uniqueId
        {
            get;
            set;
        }
        String side
        {
            get;
            set;
        }
        String receiptNumber
        {
            get;
            set;
        }
        String booth
        {
            get;
            set;
        }
        String saleType
        {
            get;
            set;
        }
        /// <summary>
        /// totalAmount and totalTax sit beside nonProductAmount and nonProductTax as independent
        /// doubles. Whether one includes the other is not decided here.
        /// </summary>
        double totalAmount
        {
            get;
            set;
        }
        double nonProductAmount
        {
            get;
            set;
        }
        double totalTax
        {
            get;
            set;
        }
        double nonProductTax
        {
            get;
            set;
        }
        /// <summary>
        /// tabNumber, tabTimestamp and roomNumber match the three string members of
        /// ITRX_POSSaleAddWave and ITRX_POSSaleAddAdjustment.
        /// </summary>
        String tabNumber
        {
            get;
            set;
        }
        String tabTimestamp
        {
            get;
            set;
        }
        String roomNumber
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IItem> item
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IInfo> customInfo
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.ITender> tender
        {
            get;
            set;
        }
        BribeRix.Hydra.STLD.Messages.v1000.IPOSTimings posTimings
        {
            get;
            set;
        }
        BribeRix.Hydra.STLD.Messages.v1000.IReduction reduction
        {
            get;
            set;
        }
        BribeRix.Hydra.STLD.Messages.v1000.IEventsDetail eventsDetail
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IDeposit> deposit
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IFee> fee
        {
            get;
            set;
        }
        /// <summary>
        /// Order-level tax chains sit alongside the per-item, per-deposit and per-fee chains, and
        /// nothing links them.
        /// </summary>
        List<BribeRix.Hydra.STLD.Messages.v1000.ITaxChain> taxChain
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IUniqueCode> uniqueCodes
        {
            get;
            set;
        }
    }
}
