namespace ZaldeVio.Contracts.Reports.USReports.Operations
{
    /// <summary>
    /// The values are explicit, 0 to 6. For example, 2.5 becomes 3 with ROUND_HALF_UP and 2 with
    /// ROUND_HALF_EVEN, while -2.5 becomes -3 with ROUND_HALF_UP.
    /// </summary>
    public enum RoundType
    {
        /// <summary>
        /// Rounding away from zero.
        /// </summary>
        ROUND_UP = 0, 
        /// <summary>
        /// Rounding towards zero.
        /// </summary>
        ROUND_DOWN = 1, 
        /// <summary>
        /// Rounding towards the higher value (round towards positive infinity).
        /// </summary>
        ROUND_CEILING = 2, 
        /// <summary>
        /// Rounding towards the smaller number (round towards negative infinity).
        /// </summary>
        ROUND_FLOOR = 3, 
        /// <summary>
        /// Rounds off and rounds away from zero when the last digit is 5 or greater. Negative numbers are rounded in the opposite direction than positive numbers (default).
        /// </summary>
        ROUND_HALF_UP = 4, 
        /// <summary>
        /// Rounds down when the last digit is 5 or greater.
        /// </summary>
        ROUND_HALF_DOWN = 5, 
        /// <summary>
        /// Round to nearest, ties toward an even digit (also known as convergent rounding, statistician's rounding, Dutch rounding, Gaussian rounding, or bankers' rounding)
        /// </summary>
        ROUND_HALF_EVEN = 6
    };
}
