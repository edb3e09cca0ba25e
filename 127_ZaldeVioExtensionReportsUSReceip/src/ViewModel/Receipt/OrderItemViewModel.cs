/*
 * Turns a tree of order items into a flat list of indented display rows. CreateFlatList emits each
 * item followed, depth first, by its details. In receipt mode the depth follows the recursion and
 * two-line names that repeat are collapsed. In pick-list mode each level is first merged by
 * ConsolidateOrderItems, and the row level is derived from the item's own Level. CreateFrom then
 * drops the rows flagged Hide.
 */
using System;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt;
using System.Collections.Generic;

namespace ZaldeVio.Extension.Reports.USReceiptReports.ViewModel.Receipt {
    public class OrderItemViewModel : IOrderItemViewModel {
        public OrderItemViewModel(int level, String quantityPromoDescription, String description,decimal totalPrice, bool showAmount, bool isUpcharge, bool hide) {
            QuantityPromoDescription = quantityPromoDescription;
            Level = level;
            Description = description;
            TotalPrice = totalPrice;
            ShowAmount = showAmount;
            IsUpcharge = isUpcharge;
            Hide = hide;
        }

        public int Level { get; }
        public String Description { get; }
        public String QuantityDescription { get; }
        public String QuantityPromoDescription { get; }
        public decimal TotalPrice { get; }
        public bool ShowAmount { get; }
        public bool IsUpcharge { get; }
        public bool Hide { get; }

        /// <summary>
        /// Hide is tested per row after flattening. The detail rows of a hidden item therefore
        /// remain unless they are hidden too.
        /// </summary>
        public static IEnumerable<OrderItemViewModel> CreateFrom(IEnumerable<OrderItem> items, bool isReceipt = true) {
            return CreateFlatList(items, isReceipt).Where(x=>!x.Hide);
        }
        public static IEnumerable<OrderItemViewModel> CreateFlatList(IEnumerable<OrderItem> items, bool isReceipt = true, int level = 0) {
            List<OrderItemViewModel> models = new List<OrderItemViewModel>();
            // Consolidation happens at every depth, because the recursive calls below pass
            // isReceipt on unchanged.
            if(!isReceipt){
                items = ConsolidateOrderItems(items);
            }
            foreach (var orderItem in items) {
                if(isReceipt){
                    string name = HandleDuplicatedText($"{orderItem.GetQuantityDescription()}{orderItem.Name}");
                    // A zero-quantity grill line whose type shows numbers instead of modifiers
                    // takes its prefix from GetQuantityDescriptionforZeroGrill.
                    if(orderItem.IsGrillLine && orderItem.Quantity == 0 && orderItem.ItemType == OrderItemTypes.DisplayNumbersInsteadOfModifiers)
                    {
                        name = HandleDuplicatedText($"{orderItem.GetQuantityDescriptionforZeroGrill()}{orderItem.Name}");   
                    }
                    // A zero-level item sits at level 0, and its details also go to 0 rather than
                    // one deeper. For example, at level 2 an ordinary item's details go to 3, but
                    // a zero-level item's details go to 0.
                    var child = new OrderItemViewModel(orderItem.IsZeroLevelItem ? 0 : level, orderItem.GetQuantityPromoDescription(), name, orderItem.TotalPrice, orderItem.ShowAmount(), orderItem.IsUpcharge, orderItem.Hide);
                    models.Add(child);
                    models.AddRange(CreateFlatList(orderItem.Details, isReceipt, orderItem.IsZeroLevelItem? 0 : level + 1));
                } else {
                    string name = $"{orderItem.GetQuantityDescription()}{orderItem.Name}";
                    // The row level starts from the item's own Level. The recursion depth only
                    // gates the grill rule below.
                    var actualLevel = orderItem.Level;
                    // A removed main product moves up one level, but only from levels above 1.
                    // Level 3 becomes 2, while Level 1 stays 1.
                    if(orderItem.ProductAction == ZaldeVio.Contracts.PosContracts.OrdersDb.Objects.ProductAction.Remove && orderItem.ProductType == ZaldeVio.Contracts.PosContracts.OrdersDb.Objects.ProductType.Main) {
                        if(orderItem.Level>1){
                            actualLevel--;
                        }
                    }
                    if(orderItem.ItemType == OrderItemTypes.NoGrill){
                        actualLevel++;
                    }
                    // Extra and added grill items get one more level only when they are reached as
                    // details at recursion depth 1. The increments add up: a NoGrill item at Level
                    // 2 with GrillReason.NoReason ends at 4.
                    if(level==1 && (orderItem.ItemType == OrderItemTypes.ExtraGrill || orderItem.ItemType == OrderItemTypes.AddedGrill)){
                        actualLevel++;
                    }
                    if(orderItem.GrillReason == GrillReason.NoReason){
                        actualLevel++;
                    }
                    var child = new OrderItemViewModel(actualLevel, orderItem.GetQuantityPromoDescription(), name, orderItem.TotalPrice, orderItem.ShowAmount(), orderItem.IsUpcharge, orderItem.Hide);
                    models.Add(child);
                    models.AddRange(CreateFlatList(orderItem.Details, isReceipt, level + 1));
                } 
            }
            return models;

        }
        /// <summary>
        /// Collapses a name whose first line is repeated as its second. For example, "Cola\nCola"
        /// (length 9) returns "Cola". Even-length text, or text without a newline, is returned
        /// unchanged. When the first two lines match, everything after the first line is dropped.
        /// </summary>
        private static String HandleDuplicatedText(String originalText)
        {
            if (originalText.Length % 2 == 0)
                return originalText;

            if (!originalText.Contains("\n"))
                return originalText;

            var splittedByNewLine = new System.Text.StringBuilder(originalText).Replace("\n","┯").ToString().Split('┯');

            if (splittedByNewLine[0] == splittedByNewLine[1])
                return splittedByNewLine[0];
            
            return originalText;
            
        }
        /// <summary>
        /// Merges one level's items for pick lists. Items with details come first, one per distinct
        /// Details value. Detail-less items follow, merged by ProductCode with Quantity and
        /// QuantityPromo summed: two code-X items of quantity 1 and 2 become one of quantity 3. The
        /// kept item is changed in place, so the caller's OrderItem objects change too.
        /// </summary>
        private static IEnumerable<OrderItem> ConsolidateOrderItems(IEnumerable<OrderItem> items){
            List<OrderItem> consolidatedItems = new List<OrderItem>();
            
            foreach (var consolidatedItem in items.Where(x=>x.Details.Any()).DistinctBy(x=>x.Details).ToList())
            {
                if(consolidatedItems.Any(x=>x.Details == consolidatedItem.Details && x.ProductCode == consolidatedItem.ProductCode)){
                    consolidatedItems.First(x=>x.Details == consolidatedItem.Details && x.ProductCode == consolidatedItem.ProductCode).Quantity += consolidatedItem.Quantity;
                }
                else{
                    consolidatedItems.Add(consolidatedItem);
                }
            }
            
            foreach (var consolidatedItem in items.Where(x=>!x.Details.Any()).ToList())
            {
                if(consolidatedItems.Any(x=>!x.Details.Any() && x.ProductCode == consolidatedItem.ProductCode)){
                    consolidatedItems.First(x=>!x.Details.Any() && x.ProductCode == consolidatedItem.ProductCode).Quantity += consolidatedItem.Quantity;
                    consolidatedItems.First(x=>!x.Details.Any() && x.ProductCode == consolidatedItem.ProductCode).QuantityPromo += consolidatedItem.QuantityPromo;
                }
                else{
                    consolidatedItems.Add(consolidatedItem);
                }
            }
            return consolidatedItems;
        }
    }
}
