/*
 * Answers the promotion engine's transaction-count queries by forwarding each call unchanged to
 * the orders database given at construction.
 */
using System;
using ZaldeVio.Contracts.PosContracts.OrdersDb;
using PromotionEngine.Core.DataAccess;

namespace ZaldeVio.Plugin.PromotionEngine
{
    /// <inheritdoc />
    public class PromotionEngineData : IPromotionEngineData
    {
        private readonly IOrdersDb _ordersDb;

        public PromotionEngineData(IOrdersDb ordersDb)
        {
            // Rejecting null here lets the three query methods use _ordersDb without further
            // checks.
            if (ordersDb == null)
            {
                throw new ArgumentNullException("ordersDb");
            }

            _ordersDb = ordersDb;
        }

        /// <inheritdoc />
        public int GetTransactionCountPerPeriod(DateTime startDate, DateTime endDate)
        {
            // The count comes straight from the orders database, with no caching or date
            // adjustment here.
            return _ordersDb.TransactionCountPerPeriod(startDate, endDate);
        }

        /// <inheritdoc />
        public int GetTransactionCountPerWeek(DateTime date)
        {
            return _ordersDb.TransactionCountPerWeek(date);
        }

        /// <inheritdoc />
        public int GetTransactionCountPerMonth(DateTime date)
        {
            return _ordersDb.TransactionCountPerMonth(date);
        }


    }
}
