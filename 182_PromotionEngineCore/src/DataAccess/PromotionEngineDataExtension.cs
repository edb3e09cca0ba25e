/*
 * Shortcuts that ask GetTransactionCountPerPeriod for a single day by passing the same date as
 * both start and end; the Today variant uses the local date.
 */
using System;

namespace PromotionEngine.Core.DataAccess
{
    public static class PromotionEngineDataExtension
    {
        public static int GetTransactionCountPerDate(this IPromotionEngineData source, DateTime date)
        {
            return source.GetTransactionCountPerPeriod(date, date);
        }

        public static int GetTransactionCountToday(this IPromotionEngineData source)
        {
            return source.GetTransactionCountPerPeriod(DateTime.Today, DateTime.Today);
        }
    }
}
