namespace ZaldeVio.Contracts.ProductionPrioritization
{
    /// <summary>
    /// This class sets the Routed Area Types
    /// </summary>
    public class RoutedAreaType
    {
        /// <summary>
        /// Routed area type for production areas
        /// </summary>
        public const int Production = 0;

        /// <summary>
        /// Routed area type for expo area
        /// </summary>
        public const int Expo = 1;

        /// <summary>
        /// Routed area type for auxiliary area
        /// </summary>
        public const int Auxiliary = 2;

        /// <summary>
        /// Routed area type for store area
        /// </summary>
        public const int Store = 3;

        /// <summary>
        /// Routed area type for smart routing
        /// </summary>
        public const int SmartRouting = 4;
    }
}
