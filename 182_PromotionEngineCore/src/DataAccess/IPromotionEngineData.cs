using System;
using PromotionEngine.Core;

namespace PromotionEngine.Core.DataAccess
{
    /// <summary>
    /// Each method returns a single count even where the summary speaks of aggregation by day or
    /// week.
    /// </summary>
    public interface IPromotionEngineData
    {
        /// <summary>
        /// Counts the number of transactions between the two dates provided.
        /// </summary>
        int GetTransactionCountPerPeriod(DateTime startDate, DateTime endDate);

        /// <summary>
        /// Counts the number of entries aggregated by day of the week for a specified date.
        /// </summary>
        int GetTransactionCountPerWeek(DateTime date);

        /// <summary>
        /// Counts the number of entries aggregated by week for a specified date.
        /// </summary>
        int GetTransactionCountPerMonth(DateTime date);
    }
}
