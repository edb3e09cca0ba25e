/*
 * Sorts the SaleEvent children of an events-detail element into one typed list per event kind,
 * choosing the kind from each element's Type attribute. A single pass walks the children in
 * document order. Every child, known or not, uses up one position from Count, and that position
 * goes to the event's constructor. Events in different lists therefore keep their relative order.
 * After construction each list holds only its own kind, and Count equals the number of SaleEvent
 * children seen.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class EventsDetail : IEventsDetail
    {
        /// <summary>
        /// The element must be non-null, because Elements is called on it directly. Only direct
        /// SaleEvent children are read; deeper descendants are ignored.
        /// </summary>
        public EventsDetail(XElement eventsDetail)
        {
            // Count doubles as the running sequence index, so it must start at 0 before the loop.
            // Starting from any other value would shift every index handed out below.
            Count = 0;
            // Every list is created before the loop. Each property is then non-null, and empty
            // when no event of that kind appears, and the Add calls in the switch rely on this.
            this.Ev_SaleStart = new System.Collections.Generic.List<IEv_SaleStart>();
            this.Ev_SaleItem = new System.Collections.Generic.List<IEv_SaleItem>();
            this.Ev_SetSaleType = new System.Collections.Generic.List<IEv_SetSaleType>();
            this.Ev_SaleTotal = new System.Collections.Generic.List<IEv_SaleTotal>();
            this.Ev_SaleItemCancelled = new System.Collections.Generic.List<IEv_SaleItemCancelled>();
            this.Ev_ChangeSizeSelection = new System.Collections.Generic.List<IEv_ChangeSizeSelection>();
            this.Ev_SaleEnd = new System.Collections.Generic.List<IEv_SaleEnd>();
            this.Ev_SaleChoice = new System.Collections.Generic.List<IEv_SaleChoice>();
            this.Ev_DisableChoice = new System.Collections.Generic.List<IEv_DisableChoice>();
            this.Ev_SaleClearChoice = new System.Collections.Generic.List<IEv_SaleClearChoice>();
            this.Ev_SaleAutoChoice = new System.Collections.Generic.List<IEv_SaleAutoChoice>();
            this.Ev_AddTender = new System.Collections.Generic.List<IEv_AddTender>();
            this.Ev_ReverseTender = new System.Collections.Generic.List<IEv_ReverseTender>();
            this.Ev_BackFromTotal = new System.Collections.Generic.List<IEv_BackFromTotal>();
            this.Ev_SaleGrillStart = new System.Collections.Generic.List<IEv_SaleGrillStart>();
            this.Ev_SaleGrillRecipe = new System.Collections.Generic.List<IEv_SaleGrillRecipe>();
            this.Ev_SaleGrillOper = new System.Collections.Generic.List<IEv_SaleGrillOper>();
            this.Ev_SaleGrillCancel = new System.Collections.Generic.List<IEv_SaleGrillCancel>();
            this.Ev_SaleGrillEnd = new System.Collections.Generic.List<IEv_SaleGrillEnd>();
            this.Ev_SaleGrillQualifier = new System.Collections.Generic.List<IEv_SaleGrillQualifier>();
            this.Ev_PromoItem = new System.Collections.Generic.List<IEv_PromoItem>();
            this.Ev_SaleStored = new System.Collections.Generic.List<IEv_SaleStored>();
            this.Ev_SaleRecalled = new System.Collections.Generic.List<IEv_SaleRecalled>();
            this.Ev_BreakValueMeal = new System.Collections.Generic.List<IEv_BreakValueMeal>();
            this.Ev_ConvertProduct = new System.Collections.Generic.List<IEv_ConvertProduct>();
            this.TRX_VoidOrder = new System.Collections.Generic.List<ITRX_VoidOrder>();
            this.TRX_GetAuthorization = new System.Collections.Generic.List<ITRX_GetAuthorizationInSale>();
            this.EV_SaleIncrementItemQty = new System.Collections.Generic.List<IEV_SaleIncrementItemQty>();
            this.Ev_UniqueCodeAssigned = new System.Collections.Generic.List<IEv_UniqueCodeAssigned>();
            this.TRX_POSSaleAddWave = new System.Collections.Generic.List<ITRX_POSSaleAddWave>();
            this.TRX_POSSaleAddAdjustment = new System.Collections.Generic.List<ITRX_POSSaleAddAdjustment>();

            // Elements keeps document order, so the indexes rise through the loop. Example:
            // children typed Ev_SaleStart, Ev_Unknown, Ev_SaleItem give the start event index 0,
            // skip index 1, give the item index 2, and leave Count at 3.
            foreach (XElement element in eventsDetail.Elements("SaleEvent"))
            {
                // Matching is exact and case-sensitive. A missing Type attribute casts to null,
                // and null or an unlisted value matches no case. Both fall through to the
                // increment without creating an object or throwing.
                switch ((string)element.Attribute("Type"))
                {
                    case "Ev_SaleStart":
                        // Each constructor receives Count before it is incremented, so the first
                        // SaleEvent child, whatever its kind, gets index 0.
                        this.Ev_SaleStart.Add(new Ev_SaleStart(Count, element));
                        break;
                    case "Ev_SaleItem":
                        // Repeated item events accumulate here in document order. Their indexes
                        // come from the shared counter, so gaps between them show where events of
                        // other kinds were interleaved.
                        this.Ev_SaleItem.Add(new Ev_SaleItem(Count, element));
                        break;
                    case "Ev_SetSaleType":
                        this.Ev_SetSaleType.Add(new Ev_SetSaleType(Count, element));
                        break;
                    case "Ev_SaleTotal":
                        this.Ev_SaleTotal.Add(new Ev_SaleTotal(Count, element));
                        break;
                    case "Ev_SaleItemCancelled":
                        this.Ev_SaleItemCancelled.Add(new Ev_SaleItemCancelled(Count, element));
                        break;
                    case "Ev_ChangeSizeSelection":
                        this.Ev_ChangeSizeSelection.Add(new Ev_ChangeSizeSelection(Count, element));
                        break;
                    case "Ev_SaleEnd":
                        this.Ev_SaleEnd.Add(new Ev_SaleEnd(Count, element));
                        break;
                    case "Ev_SaleChoice":
                        this.Ev_SaleChoice.Add(new Ev_SaleChoice(Count, element));
                        break;
                    case "Ev_DisableChoice":
                        this.Ev_DisableChoice.Add(new Ev_DisableChoice(Count, element));
                        break;
                    case "Ev_SaleClearChoice":
                        this.Ev_SaleClearChoice.Add(new Ev_SaleClearChoice(Count, element));
                        break;
                    case "Ev_SaleAutoChoice":
                        this.Ev_SaleAutoChoice.Add(new Ev_SaleAutoChoice(Count, element));
                        break;
                    // Additions and reversals go to separate lists. To tell whether an
                    // Ev_ReverseTender came after a given Ev_AddTender, compare their indexes,
                    // because list positions say nothing across kinds.
                    case "Ev_AddTender":
                        this.Ev_AddTender.Add(new Ev_AddTender(Count, element));
                        break;
                    case "Ev_ReverseTender":
                        this.Ev_ReverseTender.Add(new Ev_ReverseTender(Count, element));
                        break;
                    case "Ev_BackFromTotal":
                        this.Ev_BackFromTotal.Add(new Ev_BackFromTotal(Count, element));
                        break;
                    case "Ev_SaleGrillStart":
                        this.Ev_SaleGrillStart.Add(new Ev_SaleGrillStart(Count, element));
                        break;
                    case "Ev_SaleGrillRecipe":
                        this.Ev_SaleGrillRecipe.Add(new Ev_SaleGrillRecipe(Count, element));
                        break;
                    case "Ev_SaleGrillOper":
                        this.Ev_SaleGrillOper.Add(new Ev_SaleGrillOper(Count, element));
                        break;
                    case "Ev_SaleGrillCancel":
                        this.Ev_SaleGrillCancel.Add(new Ev_SaleGrillCancel(Count, element));
                        break;
                    case "Ev_SaleGrillEnd":
                        this.Ev_SaleGrillEnd.Add(new Ev_SaleGrillEnd(Count, element));
                        break;
                    case "Ev_SaleGrillQualifier":
                        this.Ev_SaleGrillQualifier.Add(new Ev_SaleGrillQualifier(Count, element));
                        break;
                    case "Ev_PromoItem":
                        this.Ev_PromoItem.Add(new Ev_PromoItem(Count, element));
                        break;
                    case "Ev_SaleStored":
                        this.Ev_SaleStored.Add(new Ev_SaleStored(Count, element));
                        break;
                    case "Ev_SaleRecalled":
                        this.Ev_SaleRecalled.Add(new Ev_SaleRecalled(Count, element));
                        break;
                    case "Ev_BreakValueMeal":
                        this.Ev_BreakValueMeal.Add(new Ev_BreakValueMeal(Count, element));
                        break;
                    case "Ev_ConvertProduct":
                        this.Ev_ConvertProduct.Add(new Ev_ConvertProduct(Count, element));
                        break;
                    case "TRX_VoidOrder":
                        this.TRX_VoidOrder.Add(new TRX_VoidOrder(Count, element));
                        break;
                    // The Type value TRX_GetAuthorization builds a TRX_GetAuthorizationInSale
                    // object. It is stored in the list named after the Type value, not after the
                    // class.
                    case "TRX_GetAuthorization":
                        this.TRX_GetAuthorization.Add(new TRX_GetAuthorizationInSale(Count, element));
                        break;
                    // This label starts with upper-case EV, unlike most labels here. A Type
                    // written Ev_SaleIncrementItemQty matches no case and is only counted.
                    case "EV_SaleIncrementItemQty":
                        this.EV_SaleIncrementItemQty.Add(new EV_SaleIncrementItemQty(Count, element));
                        break;
                    case "Ev_UniqueCodeAssigned":
                        this.Ev_UniqueCodeAssigned.Add(new Ev_UniqueCodeAssigned(Count, element));
                        break;
                    case "TRX_POSSaleAddWave":
                        this.TRX_POSSaleAddWave.Add(new TRX_POSSaleAddWave(Count, element));
                        break;
                    case "TRX_POSSaleAddAdjustment":
                        this.TRX_POSSaleAddAdjustment.Add(new TRX_POSSaleAddAdjustment(Count, element));
                        break;
                }

                // The increment sits after the switch so unmatched elements still use up an index.
                // Moving it into the cases would renumber every later event and make Count the
                // number of recognised events only.
                Count++;
            }
        }

        /// <summary>
        /// After construction this is the total number of SaleEvent children, including
        /// unrecognised ones, so it can exceed the sum of all list lengths. It is settable, and
        /// changing it later touches neither the lists nor the indexes already given out.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Each list holds one kind in document order. All lists are non-null once the constructor
        /// returns, but their setters allow them to be replaced.
        /// </summary>
        public List<IEv_SaleStart> Ev_SaleStart { get; set; }
        public List<IEv_SaleItem> Ev_SaleItem { get; set; }
        public List<IEv_SetSaleType> Ev_SetSaleType { get; set; }
        public List<IEv_SaleTotal> Ev_SaleTotal { get; set; }
        public List<IEv_SaleItemCancelled> Ev_SaleItemCancelled { get; set; }
        public List<IEv_ChangeSizeSelection> Ev_ChangeSizeSelection { get; set; }
        public List<IEv_SaleEnd> Ev_SaleEnd { get; set; }
        public List<IEv_SaleChoice> Ev_SaleChoice { get; set; }
        public List<IEv_DisableChoice> Ev_DisableChoice { get; set; }
        public List<IEv_SaleClearChoice> Ev_SaleClearChoice { get; set; }
        public List<IEv_SaleAutoChoice> Ev_SaleAutoChoice { get; set; }
        public List<IEv_AddTender> Ev_AddTender { get; set; }
        public List<IEv_ReverseTender> Ev_ReverseTender { get; set; }
        public List<IEv_BackFromTotal> Ev_BackFromTotal { get; set; }
        public List<IEv_SaleGrillStart> Ev_SaleGrillStart { get; set; }
        public List<IEv_SaleGrillRecipe> Ev_SaleGrillRecipe { get; set; }
        public List<IEv_SaleGrillOper> Ev_SaleGrillOper { get; set; }
        public List<IEv_SaleGrillCancel> Ev_SaleGrillCancel { get; set; }
        public List<IEv_SaleGrillEnd> Ev_SaleGrillEnd { get; set; }
        public List<IEv_SaleGrillQualifier> Ev_SaleGrillQualifier { get; set; }
        public List<IEv_PromoItem> Ev_PromoItem { get; set; }
        public List<IEv_SaleStored> Ev_SaleStored { get; set; }
        public List<IEv_SaleRecalled> Ev_SaleRecalled { get; set; }
        public List<IEv_BreakValueMeal> Ev_BreakValueMeal { get; set; }
        public List<IEv_ConvertProduct> Ev_ConvertProduct { get; set; }
        public List<ITRX_VoidOrder> TRX_VoidOrder { get; set; }
        public List<ITRX_GetAuthorizationInSale> TRX_GetAuthorization { get; set; }
        public List<IEV_SaleIncrementItemQty> EV_SaleIncrementItemQty { get; set; }
        public List<IEv_UniqueCodeAssigned> Ev_UniqueCodeAssigned { get; set; }
        public List<ITRX_POSSaleAddWave> TRX_POSSaleAddWave { get; set; }
        public List<ITRX_POSSaleAddAdjustment> TRX_POSSaleAddAdjustment { get; set; }
    }
}
