/*
 * Models the component view. Components derives from Data so it fits in Record.Data, and it holds
 * order identifiers and a list of OrderItem, each listing its ItemComponents. No list is created
 * here, so OrderItems and Components stay null until a caller assigns them.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.SimplifiedStld.Model
{
    public class ItemComponents
    {
        public int ComponentId;
        public string Description;
        public string GrillCommand;
        public string Type;
        public int QuantitySold;
        public int DefaultQuantity;
        public decimal PriceAdjustment;
    }

    public class OrderItem
    {
        public int ProductId;
        public string Description;
        public int QuantitySold;
        public bool ItemSelectedForChoiceIndicator;
        public List<ItemComponents> Components;
    }

    public class Components : Data
    {
        public string OrderKey;
        public string OrderTimeStamp;
        public string TransactionType;
        public string VoidedRecordId;
        public List<OrderItem> OrderItems;
    }
}
