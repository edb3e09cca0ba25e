/*
 * Groups one sale's recorded events by kind, with a separate list for each event type and a
 * settable Count. Entry types such as IEv_SaleItem and IEv_AddTender derive from ISaleEvent and
 * carry their own index and time, so the order in which events happened across lists comes from
 * those fields, not from list position. Nothing in this interface initializes any list, so a
 * reader may meet null lists as well as empty ones. IOrder holds one of these as eventsDetail.
 */
using System.Collections.Generic;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEventsDetail
    {
        /// <summary>
        /// An independent settable integer. Nothing here computes it from the lists, so it matches
        /// their lengths only if the writer keeps it so.
        /// </summary>
        int Count
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleStart> Ev_SaleStart
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleItem> Ev_SaleItem
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SetSaleType> Ev_SetSaleType
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleTotal> Ev_SaleTotal
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleItemCancelled> Ev_SaleItemCancelled
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_ChangeSizeSelection> Ev_ChangeSizeSelection
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleEnd> Ev_SaleEnd
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleChoice> Ev_SaleChoice
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_DisableChoice> Ev_DisableChoice
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleClearChoice> Ev_SaleClearChoice
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleAutoChoice> Ev_SaleAutoChoice
        {
            get;
            set;
        }
        /// <summary>
        /// Added and reversed tenders live in separate lists. Both element types share the
        /// tenderID, tenderAmount, cardProviderID and cashlessTransactionID members.
        /// </summary>
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_AddTender> Ev_AddTender
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_ReverseTender> Ev_ReverseTender
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_BackFromTotal> Ev_BackFromTotal
        {
            get;
            set;
        }
        /// <summary>
        /// Grill steps are split over six lists: start, recipe, oper, cancel, end and qualifier.
        /// One grill sequence spans several of these lists, so its steps can only be put in order
        /// through each entry's index and time.
        /// </summary>
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleGrillStart> Ev_SaleGrillStart
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleGrillRecipe> Ev_SaleGrillRecipe
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleGrillOper> Ev_SaleGrillOper
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleGrillCancel> Ev_SaleGrillCancel
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleGrillEnd> Ev_SaleGrillEnd
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleGrillQualifier> Ev_SaleGrillQualifier
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_PromoItem> Ev_PromoItem
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleStored> Ev_SaleStored
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_SaleRecalled> Ev_SaleRecalled
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_BreakValueMeal> Ev_BreakValueMeal
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_ConvertProduct> Ev_ConvertProduct
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.ITRX_VoidOrder> TRX_VoidOrder
        {
            get;
            set;
        }
        /// <summary>
        /// The property is named TRX_GetAuthorization but holds ITRX_GetAuthorizationInSale
        /// entries. That is the in-sale variant deriving from ISaleEvent, not the bus message
        /// ITRX_GetAuthorization.
        /// </summary>
        List<BribeRix.Hydra.STLD.Messages.v1000.ITRX_GetAuthorizationInSale> TRX_GetAuthorization
        {
            get;
            set;
        }
        /// <summary>
        /// Spelled with a capital V, matching its element type IEV_SaleIncrementItemQty rather than
        /// the Ev_ prefix of the lists around it.
        /// </summary>
        List<BribeRix.Hydra.STLD.Messages.v1000.IEV_SaleIncrementItemQty> EV_SaleIncrementItemQty
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IEv_UniqueCodeAssigned> Ev_UniqueCodeAssigned
        {
            get;
            set;
        }
        /// <summary>
        /// This list and the next hold element types that both carry tabNumber, roomNumber and
        /// tabTimestamp, the same tab strings that IOrder declares.
        /// </summary>
        List<BribeRix.Hydra.STLD.Messages.v1000.ITRX_POSSaleAddWave> TRX_POSSaleAddWave
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.ITRX_POSSaleAddAdjustment> TRX_POSSaleAddAdjustment
        {
            get;
            set;
        }

    }
}
