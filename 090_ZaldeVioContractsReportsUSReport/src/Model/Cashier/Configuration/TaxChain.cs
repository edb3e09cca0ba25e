/*
 * Ranks tax type ids by their position in a fixed array, so taxes can be sorted in chain order.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Configuration
{
    public class TaxChain
    {
        private readonly int[] _taxTypeIds;

        public TaxChain(int[] taxTypeIds)
        {
            _taxTypeIds = taxTypeIds;
        }

        public short GetTaxOrder(int taxId)
        {
            var order = (short) Array.IndexOf(_taxTypeIds, taxId);

            // An id at index 2 gets order 2. An id not in the array gets -1, which becomes
            // short.MaxValue so it sorts after the listed ids.
            return order == -1 ? short.MaxValue : order;
        }
    }
}
