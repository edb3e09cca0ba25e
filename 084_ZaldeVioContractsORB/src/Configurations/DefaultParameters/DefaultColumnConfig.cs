namespace ZaldeVio.Contracts.ORB.Configurations.DefaultParameters
{
    /// <summary>
    /// Column defaults; a new column shows served orders and is titled by its status.
    /// </summary>
    public static class DefaultColumnConfig
    {
        /// <summary>
        /// Default value for Column.Name property
        /// </summary>
        public static string Name
        {
            // The name returns OrderStatus, so changing the status default also renames the
            // column.
            get { return OrderStatus; }
        }

        /// <summary>
        /// Default value for Column.OrderStatus property
        /// </summary>
        public static string OrderStatus
        {
            get { return "SERVED"; }
        }

        /// <summary>
        /// Default value for Column.DoubleColumn property
        /// </summary>
        public static bool DoubleColumn
        {
            get { return false; }
        }

        /// <summary>
        /// Default value for Column.QuantityVisibleOrders property
        /// </summary>
        public static int QuantityVisibleOrders
        {
            // The default of 4 must stay within the Min and Max below, 1 to 16.
            get { return 4; }
        }

        /// <summary>
        /// Default value for Column.QuantityVisibleOrdersMax property
        /// </summary>
        public static int QuantityVisibleOrdersMax
        {
            get { return 16; }
        }

        /// <summary>
        /// Default value for Column.QuantityVisibleOrdersMin property
        /// </summary>
        public static int QuantityVisibleOrdersMin
        {
            get { return 1; }
        }

        /// <summary>
        /// Default value for Column.ItemHeight property
        /// </summary>
        public static int ItemHeight
        {
            get { return 50; }
        }

        /// <summary>
        /// Default value for Column.HighlightItemHeight property
        /// </summary>
        public static int HighlightItemHeight
        {
            // Highlighted rows are twice the normal row height, 100 against 50.
            get { return 100; }
        }
    }
}
