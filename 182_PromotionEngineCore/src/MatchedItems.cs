/*
 * Records which sale lines, and how many units of each, product-set conditions have claimed, so
 * that a unit is not counted twice. GetMatch filters sale lines, subtracts units already claimed
 * or promotional, groups the lines by product code, sorts the groups and takes units until the
 * set's quantity is met. Only a successful match is stored, under the set's alias. Later
 * conditions read it back through GetAlias for their codes or price limits. Matches carry the
 * transaction depth at which they were made, so nested Begin/Commit/Rollback calls can undo
 * claims.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PromotionEngine.Core.ActionResponses;
using PromotionEngine.Core.Conditions;
using PromotionEngine.Core.Exceptions;

namespace PromotionEngine.Core
{
    internal class MatchedItems : IEnumerable<ItemMatch>
    {
        /// <summary>
        /// Static, so it applies to every instance. When false, only top-level lines (Level 0) are
        /// considered.
        /// </summary>
        public static bool MatchSubItems { get; set; }
        readonly IList<ItemMatch> _matches = new List<ItemMatch>();

        /// <summary>
        /// Current transaction nesting depth. Zero means no transaction is open.
        /// </summary>
        int _transactionId;
        int _trip;

        public void BeginTransaction()
        {
            _transactionId++;
        }

        /// <summary>
        /// Lowers the depth and retags deeper matches to the new depth. The claims then belong to
        /// the enclosing transaction: a match made at depth 2 becomes depth 1 and is removed if
        /// depth 1 later rolls back.
        /// </summary>
        public void CommitTransaction()
        {
            if (_transactionId <= 0)
            {
                throw new PromotionEngineBugException("No transaction active, cannot call CommitTransaction()");
            }
            _transactionId--;

            foreach (var match in _matches)
            {
                if (match.Transaction > _transactionId)
                {
                    match.Transaction = _transactionId;
                }
            }
        }

        /// <summary>
        /// Removes every match tagged at or above the current depth. The loop runs over a ToArray
        /// copy so that removing from the list does not break the enumeration. Matches tagged 0 are
        /// never removed, because this method needs a depth of at least 1.
        /// </summary>
        public void RollbackTransaction()
        {
            if (_transactionId <= 0)
            {
                throw new PromotionEngineBugException("No transaction active, cannot call RollbackTransaction()");
            }

            foreach (var match in _matches.ToArray())
            {
                if (match.Transaction >= _transactionId)
                {
                    _matches.Remove(match);
                }
            }

            _transactionId--;
        }

        /// <summary>
        /// Totals the units that all stored matches claim on this line's Seq, whatever their
        /// transaction or trip, including exclusion entries.
        /// </summary>
        private int MatchedQuantity(SaleItem item)
        {
            return _matches.SelectMany(match => match.Items, (match, sm) => new { match, sm }).Where(c => c.sm.Seq == item.Seq).Sum(c => c.sm.Qty);
        }

        /// <summary>
        /// The found match is stored as a side effect, so a true result also claims the units.
        /// </summary>
        public bool TryMatch(ProductSetCondition set, Sale sale, string activePromotionId = null, string activePromotionCounter = null, string stepNumber = null)
        {
            return GetMatch(set, sale, activePromotionId: activePromotionId, activePromotionCounter: activePromotionCounter, stepNumber: stepNumber) != null;
        }

        /// <summary>
        /// Treats units that are already claimed as available, so a set that was matched before can
        /// be found again.
        /// </summary>
        public bool RevalidateMatch(ProductSetCondition set, Sale sale)
        {
            return GetMatch(set, sale, includeMatches: true) != null;
        }

        /// <summary>
        /// Builds a candidate match tagged with the current depth and trip, then adds it to the
        /// list only when enough units are found. Otherwise it returns null and leaves no trace.
        /// </summary>
        public ItemMatch GetMatch(ProductSetCondition set, Sale sale, bool includeMatches = false, bool revalidate = false, string activePromotionId = null, string activePromotionCounter = null, string stepNumber = null)
        {
            var m = new ItemMatch
                {
                    Alias = set.Alias,
                    Transaction = _transactionId,
                    Eligible = set.Eligible,
                    Trip = _trip
                };

            var anyProduct = set.AnyProduct;
            var codes = GetProductCodes(set, sale);
            // remainingQty caps how many units are taken, and qtyNeeded is the lowest count that
            // still succeeds. For example, with Qty 3, MinQtyInt 2 and only 2 units free, foundQty
            // is 2, which is at least 2, so the match succeeds with 2 units.
            var remainingQty = set.Qty;
            var qtyNeeded = set.MinQtyInt ?? set.Qty;

            var foundQty = 0;

            var minUnitPrice = GetPriceByAlias(sale, set.MinUnitPriceAlias, set.MinUnitPrice);
            // A MaxUnitPrice of 0 means there is no upper limit. Either limit can instead come
            // from the unit price of an aliased match's first line.
            var maxUnitPrice = GetPriceByAlias(sale, set.MaxUnitPriceAlias, set.MaxUnitPrice == 0m ? decimal.MaxValue : set.MaxUnitPrice);

            // Revalidation looks at lines that are already claimed, so their claimed units must
            // not be subtracted.
            var includeMatchesInternal = includeMatches || set.IncludeMatches || revalidate;

            // Free units are Qty minus claimed units minus QuantityPromo. For example, 5 − 2 − 1
            // leaves 2, and lines with nothing free are dropped. Lines are then grouped by code,
            // and each group is priced at its highest line price. The query is deferred, so the
            // filters and sort below are all applied when the foreach runs.
            var codeGroups =
                from item in sale.SaleItems
                where MatchSubItems || item.Level == 0
                where anyProduct || codes.Contains(item.Code)
                where item.UnitPrice >= minUnitPrice && item.UnitPrice <= maxUnitPrice
                where !revalidate || item.ProductSetAlias == set.Alias
                where string.IsNullOrEmpty(activePromotionId) || (item.ActivePromotionId == activePromotionId && item.ActivePromotionCounter == activePromotionCounter)
                let ignoredQty = (includeMatchesInternal ? 0 : MatchedQuantity(item)) + item.QuantityPromo
                let availableQty = item.Qty - ignoredQty
                where availableQty > 0
                select new { itemInfo = new { item.Seq, item.Code, AvailableQty = availableQty, item.UnitPrice, item.ActiveStepNumber } }
                    into c
                    group c.itemInfo by c.itemInfo.Code
                        into g
                        let totalQty = g.Sum(c => c.AvailableQty)
                        let unitPrice = g.Max(x => x.UnitPrice)
                        select new { Code = g.Key, TotalAvailableQty = totalQty, UnitPrice = unitPrice, Items = g };

            if (set.SameCode)
            {
                // SameCode needs the whole quantity from one product code, so only the first code
                // in sort order with enough units is kept.
                codeGroups = codeGroups.Where(c => c.TotalAvailableQty >= qtyNeeded);
            }

            // Drops codes whose combined free units fall below MinTotalQty.
            if (set.MinTotalQty != null)
            {
                codeGroups = codeGroups.Where(c => c.TotalAvailableQty >= set.MinTotalQty);
            }

            // Only the code groups are ordered. Lines inside a group keep their sale order. An
            // unrecognised sort value throws.
            switch (set.Sort)
            {
                case ItemSortMethod.MostExpensiveFirst:
                    codeGroups = codeGroups.OrderByDescending(c => c.UnitPrice);
                    break;
                case ItemSortMethod.CheapestFirst:
                    codeGroups = codeGroups.OrderBy(c => c.UnitPrice);
                    break;
                default:
                    throw new PromotionEngineBugException("Unknown Productset sort method");
            }

            // This runs after sorting, so the one code kept is the most expensive or cheapest code
            // with enough units.
            if (set.SameCode)
            {
                codeGroups = codeGroups.Take(1);
            }

            // In active mode, only lines on the requested step are taken. This filter runs after
            // grouping, so it does not change the group totals.
            foreach (var item in
                     from item in codeGroups.SelectMany(c => c.Items)
                         where (string.IsNullOrEmpty(activePromotionId) || item.ActiveStepNumber == stepNumber)
                         select item)
            {
                // Takes whichever is smaller: what is still needed or what the line has free. For
                // example, with 3 needed and 2 free, it takes 2 and 1 is still needed.
                var count = System.Math.Min(remainingQty, item.AvailableQty);

                m.Items.Add(new SingleMatch { Seq = item.Seq, Qty = count });

                remainingQty -= count;
                foundQty += count;

                if (remainingQty == 0)
                {
                    break;
                }
            }

            if (foundQty >= qtyNeeded)
            {
                _matches.Add(m);
                return m;
            }
            return null;
        }

        /// <summary>
        /// Returns null for any-product sets, whose filter never checks the codes. With
        /// CodesFromAlias, the codes are those of the sale lines claimed by that earlier match. An
        /// unknown alias throws.
        /// </summary>
        HashSet<int> GetProductCodes(ProductSetCondition set, Sale sale)
        {
            if (set.AnyProduct)
            {
                return null;
            }

            IEnumerable<int> codes;

            if (set.CodesFromAlias != null)
            {
                var items = GetAlias(set.CodesFromAlias);

                if (items == null)
                {
                    throw new UnknownAliasException(set.CodesFromAlias);
                }

                var seqs = items.Items.Select(i => i.Seq).ToArray();

                codes = from si in sale.SaleItems
                        where seqs.Contains(si.Seq)
                        select si.Code;
            }
            else
            {
                codes = set.CodesInt;
            }

            return new HashSet<int>(codes.Distinct());
        }

        /// <summary>
        /// If several matches share an alias, the earliest one wins.
        /// </summary>
        public ItemMatch GetAlias(string alias)
        {
            return _matches.FirstOrDefault(match => match.Alias == alias);
        }

        public SaleItem MatchSplitting(SingleMatch item, Sale sale, out SplitItemResponse splitResponse)
        {
            var saleItem = sale.SaleItems.First(i => i.Seq == item.Seq);
            SplitItemResponse response = null;
            if (saleItem.Qty > item.Qty)
            {
                var maxSeq = sale.SaleItems.Max(i => i.Seq) + 1;
                response = new SplitItemResponse
                    {
                        Seq = item.Seq,
                        KeepQty = item.Qty,
                        NewSeq = maxSeq,
                    };

                var newSaleItem = new SaleItem
                {
                    Code = saleItem.Code,
                    Level = 0,
                    UnitPrice = saleItem.UnitPrice,
                    Seq = maxSeq,
                    Name = saleItem.Name,
                    Qty = saleItem.Qty - item.Qty,
                    QuantityPromo = saleItem.QuantityPromo
                };
                sale.SaleItems.Add(newSaleItem);

                saleItem.Qty = item.Qty;
                saleItem.QuantityPromo = 0;

                foreach (var saleItemUsages in _matches.SelectMany(mItem => mItem.Items, (mItem, sm) => new { mItem, sm }).Where(c => !ReferenceEquals(c.sm, item) && c.sm.Seq == item.Seq).Select(c => c.sm))
                {
                    saleItemUsages.Seq = maxSeq;
                }
            }
            splitResponse = response;
            return saleItem;
        }

        /// <summary>
        /// Claims everything still free on one line: Qty minus QuantityPromo minus units already
        /// claimed. Single throws if the Seq is missing or appears more than once.
        /// </summary>
        public ItemMatch CreateMatch(Sale sale, int seq, string alias = null, bool eligible = true)
        {
            var item = sale.SaleItems.Single(i => i.Seq == seq);

            var m = new ItemMatch()
            {
                Alias = alias,
                Transaction = _transactionId,
                Trip = _trip,
                Eligible = eligible
            };

            var qty = item.Qty - item.QuantityPromo - MatchedQuantity(item);

            m.Items.Add(
                new SingleMatch
                    {
                        Seq = item.Seq,
                        Qty = qty
                    });

            _matches.Add(m);

            return m;
        }

        /// <summary>
        /// Claims the line's full quantity under no alias and flags it as excluded. MatchedQuantity
        /// then counts these units, so GetMatch finds nothing free there unless it includes claimed
        /// units. Rolling back the current transaction undoes the exclusion.
        /// </summary>
        public ItemMatch ExcludeFromMatch(SaleItem item)
        {
            var m = new ItemMatch()
                {
                    Transaction = _transactionId,
                    Trip = _trip
                };

            m.Items.Add(
                new SingleMatch
                    {
                        Seq = item.Seq,
                        Qty = item.Qty,
                        ExcludedFromPromotions = true
                    });

            _matches.Add(m);

            return m;
        }

        /// <summary>
        /// A blank alias returns the fallback, and an unknown alias throws. Otherwise the price is
        /// the unit price of the sale line behind the match's first item.
        /// </summary>
        private decimal GetPriceByAlias(Sale sale, string alias, decimal fallback)
        {
            if (string.IsNullOrWhiteSpace(alias))
            {
                return fallback;
            }

            var item = GetAlias(alias);

            if (item == null)
            {
                throw new UnknownAliasException(alias);
            }

            var seq = item.Items.First().Seq;

            return sale.SaleItems.First(saleItem => seq == saleItem.Seq).UnitPrice;
        }

        #region IEnumerable and IEnumerable<> implementation

        public IEnumerator<ItemMatch> GetEnumerator()
        {
            return _matches.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _matches.GetEnumerator();
        }

        #endregion IEnumerable and IEnumerable<> implementation

        /// <summary>
        /// Increments before returning, so the first trip is 1 and matches made earlier keep 0.
        /// </summary>
        public int NewTrip()
        {
            return ++_trip;
        }

        /// <summary>
        /// Keeps every match and its claimed units, but GetAlias can no longer find any of them.
        /// </summary>
        public void ClearAliases()
        {
            foreach (var m in _matches)
            {
                m.Alias = null;
            }
        }
    }
}
