namespace PromotionEngine.Core
{
    /// <summary>
    /// Daily, Weekly and Monthly group counts into buckets, while Arbitrary yields a single count
    /// over a chosen date range. Manual is not involved here.
    /// </summary>
    public enum TimeRange
    {
        /// <summary>
        /// The transaction count will be based on the hours of the day.
        /// </summary>
        Daily,
        /// <summary>
        /// The transaction count will be based on the days of the week.
        /// </summary>
        Weekly,
        /// <summary>
        /// The transaction count will be based on the weeks of the month.
        /// </summary>
        Monthly,
        /// <summary>
        /// The transaction count will be the count of transactions in date range selected.
        /// </summary>
        Arbitrary
    }
}
