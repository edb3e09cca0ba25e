using ZaldeVio.Contracts.Pos.UI.Models.Screens.SalesPanel;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.DoubleCrew
{
    /// <summary>
    /// Crew panel message with the order and its production details.
    /// </summary>
    public class UiDoubleCrewMessage : UiDoubleCrewPanelBaseMessage
    {
        public const string SubTopic = "DoubleCrew";

        public UiDoubleCrewMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        /// <summary>
        /// Gets or 
        /// sets the order
        /// </summary>
        public UiOrderWidgetsPanel Order { get; set; }
        /// <summary>
        /// Gets or sets the production side of the DoubleCrew.
        /// Allowed values: "Cook", "Assembler"
        /// </summary>
        public string ProductionSide { get; set; }
        
        /// <summary>
        /// SaleType, OrderId and LastAddedItemTime are free strings with no format check.
        /// </summary>
        public string SaleType { get; set; }

        public string OrderId { get; set; }

        public string LastAddedItemTime { get; set; }

        /// <summary>
        /// Plain ints sent as is. Nothing here checks OrderSelected against OrdersQuantity.
        /// </summary>
        public int OrderSelected { get; set; }

        public int OrdersQuantity { get; set; }
    }
}
