/*
 * Evaluates promotions and punch cards against the register sale in a PromotionRequest, and
 * reports three things: promotions to apply, promotions rejected, and already-applied promotions
 * to remove. RunPromotions first scales sub-item quantities and filters by kind. It then builds an
 * InternalState, registers items that already carry a promotion, sorts the promotions, and runs
 * each one in turn. Earlier promotions therefore consume matches and count toward exclusivity for
 * later ones. Each run validates conditions inside a match transaction, applies actions on
 * success, and repeats up to the promotion's allowed quantity. RunPunchCards shares that
 * preparation, then counts punches per card and renews completed renewable cards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml.XPath;
using System.Xml.Linq;
using PromotionEngine.Core.Conditions;
using PromotionEngine.Core.DataAccess;

namespace PromotionEngine.Core
{
    /// <summary>
    /// Holds no per-request state of its own beyond the configured exclusive and every-day id
    /// lists. Each public run builds a fresh InternalState from the request, and all matching and
    /// counting happens on that state.
    /// </summary>
    public class PromotionEngineCore
    {
        /// <summary>
        /// some promotion types like happycart and item_attribute_global are exclusive in nature, and can be used even if a 
        /// promotion is already applied for an order. so we need a list exclusive promotions to avoid applying two 
        /// exclusive promotions at once.
        /// we can't hardcode these exclusive promotions ids as they will continue to increase as per global/local 
        /// ids of respective schools.
        /// </summary>
        private IEnumerable<long> _exclusivePromotionIds;
        /// <summary>
        /// Ids of promotions already on the register sale that RunPromotion ignores when deciding
        /// whether an exclusive promotion is blocked. Null means no promotion is treated as
        /// every-day.
        /// </summary>
        private IEnumerable<long> _everyDayPromotionIds; 
        /// <summary>
        /// Match alias read by CalculateMatchedPunchQuantity to find the items that earn punches
        /// for a punch card.
        /// </summary>
        private const string PunchItems = "PunchItems";
        /// <summary>
        /// Handed to every InternalState created here, so conditions and actions reach external
        /// data through the state rather than through this class.
        /// </summary>
        public PromotionEngine.Core.DataAccess.IPromotionEngineData PromotionEngineData { get; set; } //to fetch external data (for example meal period data)

        /// <summary>
        /// When null, ValidateActions skips all price checks. Otherwise its two flags decide
        /// whether individual and total price decreases are enforced.
        /// </summary>
        public IPriceRuleConfiguration PriceRuleConfiguration { get; set; }
        /// <summary>
        /// Builds an index from numeric product code to the set of promotions whose
        /// ProductSetCondition entries (as returned by RecursiveConditions) mention that code. A
        /// promotion naming the same code twice appears once in that code's set, because the sets
        /// are HashSets.
        /// </summary>
        public IDictionary<int, ISet<Promotion>> ArrangePromotionsByProductId(IEnumerable<Promotion> promotions)
        {
            IDictionary<int, ISet<Promotion>> arrangedPromotionsByProductId = new Dictionary<int, ISet<Promotion>>();
            foreach(var promotion in promotions)
            {
                foreach(var productCondition in promotion.RecursiveConditions().OfType<ProductSetCondition>())
                {
                    try
                    {
                        // Reading CodesInt is where a non-numeric code raises the FormatException
                        // caught below. That skips this condition but leaves the promotion's other
                        // product conditions indexed.
                        foreach (var productCode in productCondition.CodesInt)
                        {
                            ISet<Promotion> promotionsList;
                            // Creates the set on first sight of a code and stores it, so later
                            // promotions with the same code add to the same set.
                            if (!arrangedPromotionsByProductId.TryGetValue(productCode, out promotionsList))
                            {
                                promotionsList = new HashSet<Promotion>();
                                arrangedPromotionsByProductId[productCode] = promotionsList;
                            }
                            promotionsList.Add(promotion);
                        }
                    }
                    catch (FormatException)
                    {
                        // The product condition has non-numeric codes so we don't have to bother adding
                        // it.
                    }
                }
            }

            return arrangedPromotionsByProductId;
        }

        /// <summary>
        /// Derives a single rejection category from the XML cause strings of a rejected promotion;
        /// see GetRejectionCause for the order of checks.
        /// </summary>
        public PromotionRejectionCause ParsePromotionRejectionCause(RejectedPromotion rejectedPromotion)
        {
            return GetRejectionCause(rejectedPromotion.Causes);
        }

        /// <summary>
        /// Same categorisation as ParsePromotionRejectionCause, applied to the causes of a
        /// promotion being removed during revalidation.
        /// </summary>
        public PromotionRejectionCause ParsePromotionRemoveCause(RemovePromotion removePromotion)
        {
            return GetRejectionCause(removePromotion.Causes);
        }

        /// <summary>
        /// Each cause must be an XML element string, because XElement.Parse throws on other text.
        /// All parsed causes are wrapped under one Causes root, and every element beneath it is
        /// collected, nested ones included. Categories are then tried in a fixed order, and the
        /// first one that every collected element matches wins. For example, a single cause parsed
        /// from a failing store condition's XML gives InvalidStore, provided it does not first
        /// satisfy the Date test. With no causes at all, the element list is empty, All returns
        /// true, and the result is Expired.
        /// </summary>
        private static PromotionRejectionCause GetRejectionCause(IEnumerable<string> cause)
        {
            var elements = new XElement("Causes", cause.Select(c => XElement.Parse(c)))
                .XPathSelectElements(".//*")
                .ToArray();

            if (elements.All(c => c.Name.MatchesAllMatteringConditionsTo("Date")))
            {
                return PromotionRejectionCause.Expired;
            }
            if (elements.All(c => c.Name.MatchesAllMatteringConditionsTo("Store")))
            {
                return PromotionRejectionCause.InvalidStore;
            }
            if (elements.All(c => c.Name.MatchesAllMatteringConditionsTo("ProductSet")))
            {
                return PromotionRejectionCause.MissingProducts;
            }
            if (elements.All(c => c.Name.MatchesAllMatteringConditionsTo("OrderTakerPlatform")))
            {
                return PromotionRejectionCause.InvalidSalesChannel;
            }
            if (elements.All(c => c.Name.MatchesAllMatteringConditionsTo("Pod")))
            {
                return PromotionRejectionCause.InvalidPod;
            }
            // Several element names share one category here, so a mix of date-set, hour, weekday
            // and day-part failures still reports InvalidDateTime.
            if (elements.All(c => c.Name.MatchesAllMatteringConditionsTo("DateSet", "HourOfDay", "DayOfWeek", "DayPart")))
            {
                return PromotionRejectionCause.InvalidDateTime;
            }
            if (elements.All(c => c.Name.MatchesAllMatteringConditionsTo("SaleAmount")))
            {
                return PromotionRejectionCause.InvalidSaleAmount;
            }
            if (elements.All(c => c.Name.MatchesAllMatteringConditionsTo("TenderType")))
            {
                return PromotionRejectionCause.InvalidTenderType;
            }
            if (elements.All(c => c.Name.MatchesAllMatteringConditionsTo("ItemsQuantity")))
            {
                return PromotionRejectionCause.InvalidItemQuantity;
            }
            if (elements.All(c => c.Name.MatchesAllMatteringConditionsTo("SaleType")))
            {
                return PromotionRejectionCause.InvalidSaleType;
            }

            // Reached when the elements span more than one category or match none of the listed
            // ones, for example the plain notAllowed or exclusivePromotion markers written by
            // RunPromotion, unless they satisfy a test above.
            return PromotionRejectionCause.Other;
        }

        /// <summary>
        /// Builds an index from tender type id to the promotions whose TenderTypeCondition entries
        /// (from RecursiveConditions) list that id. Distinct avoids repeated lookups for ids listed
        /// twice, and the HashSet keeps each promotion once per id anyway.
        /// </summary>
        public IDictionary<int, ISet<Promotion>> ArrangePromotionsByTenderType(IEnumerable<Promotion> promotions)
        {
            var arrangedPromotionsByTenderType = new Dictionary<int, ISet<Promotion>>();
            foreach (var promotion in promotions)
            {
                foreach (var tenderTypeCondition in promotion.RecursiveConditions().OfType<TenderTypeCondition>())
                {
                    foreach (var tenderTypeCode in tenderTypeCondition.Ids.Distinct())
                    {
                        ISet<Promotion> promotionList;

                        if (!arrangedPromotionsByTenderType.TryGetValue(tenderTypeCode, out promotionList))
                        {
                            promotionList = new HashSet<Promotion>();
                            arrangedPromotionsByTenderType[tenderTypeCode] = promotionList;
                        }

                        promotionList.Add(promotion);
                    }
                }
            }

            return arrangedPromotionsByTenderType;
        }

        /// <summary>
        /// Pairs each promotion with the Max of the first TransactionCountCondition in its
        /// top-level Conditions list. Nested conditions are not searched, and promotions without
        /// one are dropped. The query is lazy, so it is evaluated each time the result is
        /// enumerated.
        /// </summary>
        public IEnumerable<Tuple<Promotion, int>> ArrangePromotionsByTransactionCount(IEnumerable<Promotion> promotions)
        {
            return promotions
                .Select(promotion => new
                {
                    promotion,
                    transactionCount = promotion.Conditions.OfType<TransactionCountCondition>().FirstOrDefault()
                })
                .Where(c => c.transactionCount != null)
                .Select(c => Tuple.Create(c.promotion, c.transactionCount.Max));
        }

        /// <summary>
        /// Lazy projection: every enumeration of the result parses the XML elements again and
        /// yields new Promotion objects.
        /// </summary>
        public IEnumerable<Promotion> ParsePromotionElements(IEnumerable<XElement> promotionElements)
        {
            return promotionElements.Select(element => Promotion.FromXml(element.CreateReader()));
        }

        public Promotion ParsePromotionElement(XElement promotionElement)
        {
            return Promotion.FromXml(promotionElement.CreateReader());
        }

        /// <summary>
        /// Convenience entry point for raw XML. The call below passes null for both the
        /// condition-type filter and the not-allowed ids, so every condition is validated and no
        /// promotion is excluded up front; activeMode stays false.
        /// </summary>
        public PromotionResponse RunPromotions(PromotionRequest request, IEnumerable<XElement> promotionsElements)
        {
            var promotions = ParsePromotionElements(promotionsElements);
            return RunPromotions(request, promotions, null, null);
        }

        /// <summary>
        /// Forwards with a null condition-type filter, which makes ValidateConditions run every
        /// condition of each promotion.
        /// </summary>
        public PromotionResponse RunPromotions(PromotionRequest request, IEnumerable<Promotion> promotions, IEnumerable<long> notAllowedPromotionIds, bool activeMode = false)
        {
            // No types of conditions to validate is specified so bypass all of them.
            return RunPromotions(request, promotions, null, notAllowedPromotionIds, activeMode);
        }

        /// <summary>
        /// Run the given promotions for an order. This will validate the promotions and return the actions to be applied
        /// to the order if any. 
        /// </summary>
        /// <param name="request">The payload containing the information about the current order.</param>
        /// <param name="promotions">The promotions to run against the order.</param>
        /// <param name="conditionTypesValidate">
        /// The types of condition that must be validated. The main purpose of this parameter is to control the execution 
        /// time of this method. If for example the data are changing in the database, then there is no need to re-validate
        /// all the conditions or all the Promotion rule rejusting for that case (RunPromotion) all conditions are needed otherwise the Promotion will be rejetced.
        /// </param>
        /// <param name="notAllowedPromotionIds">List of promotion ids that haven't be applied</param>
        /// <returns>The promotions to be applied or the promotions to remove.</returns>
        public PromotionResponse RunPromotions(PromotionRequest request, IEnumerable<Promotion> promotions,  IEnumerable<string> conditionTypesValidate, IEnumerable<long> notAllowedPromotionIds, bool activeMode = false)
        {
            // Must run before the InternalState is built, because it rescales item quantities in
            // place on request.State and sets the static sub-item matching flag the matches rely
            // on.
            PreProcessPromotionRequest(request);
            // A request of kind Promotion or Offer keeps only promotions of the same kind. Any
            // other kind leaves the list unfiltered.
            switch (request.Kind)
            {
                case PromotionKind.Promotion:
                    promotions = promotions.Where(c => c.Kind == PromotionKind.Promotion);
                    break;
                case PromotionKind.Offer:
                    promotions = promotions.Where(c => c.Kind == PromotionKind.Offer);
                    break;
                default:
                    break;
            }
            var response = new PromotionResponse();

            var state = new InternalState(request.State, PromotionEngineData);
            state.ActiveMode = activeMode;
            var saleItems = state.RegisterState.Sale.SaleItems;
            // Candidates carry an ActivePromotionId but no applied PromotionId yet. Applied items
            // are those without an ActivePromotionId, which also covers items that have no
            // promotion at all.
            var candidatesItems = saleItems.Where(c => c.PromotionId == 0 && !string.IsNullOrEmpty(c.ActivePromotionId)).ToList();
            var appliedPromotionItems = saleItems.Where(c => string.IsNullOrEmpty(c.ActivePromotionId)).ToList();

            // In active mode only the candidate items stay eligible for matching; otherwise the
            // candidates are held back and the remaining items are matched.
            if (activeMode)
            {
                //consider promotion items as not eligible in the coming trips
                appliedPromotionItems.ForEach(item => state.Matches.ExcludeFromMatch(item));
            }
            else
            {
                //consider candidates items as not eligible in the coming trips
                candidatesItems.ForEach(item => state.Matches.ExcludeFromMatch(item));
            }

            // Registers items already holding a promotion as matches and seeds the applied counts.
            // This must happen before any promotion runs, so that AllowedQty and exclusivity
            // checks see earlier applications.
            MatchItemsWithPromotion(state);

            // Sort promotions by priority.
            promotions = SortPromotions(promotions).ToList();

            // Try to apply all promotions.
            foreach (var promotion in promotions)
            {
                // Promotions run sequentially on the shared state. Matches committed and
                // quantities counted by one promotion affect validation of every later one, which
                // is why the sort order above matters.
                RunPromotion(state, promotion, response, conditionTypesValidate, notAllowedPromotionIds);
            }
            // Aggregate promotions with the same id.
            if (response.AppliedPromotions.Count > 1)
            {
                // GroupBy keeps groups in order of first appearance. Each group is folded into its
                // first AppliedPromotion, which is mutated in place. For example, a promotion
                // applied in two trips arrives as two entries with one action set each and leaves
                // as one entry with two action sets and TotalCount 2.
                response.AppliedPromotions = response.AppliedPromotions
                    .GroupBy(p => p.Id)
                    .Select(g =>
                            g.Aggregate((first, current) =>
                                        {
                                            first.ActionSet.AddRange(current.ActionSet);
                                            first.TotalCount = first.ActionSet.Count;
                                            // DependsOnOtherProducts becomes true for the merged
                                            // entry if any of its applications needed other
                                            // products.
                                            first.DependsOnOtherProducts |= current.DependsOnOtherProducts;
                                            return first;
                                        }))
                    .ToList();
            }

            return response;
        }

        /// <summary>
        /// Punch results are built in two passes. The first pass covers the cards as given. The
        /// second pass covers renewable cards that the first pass completed; those punches are
        /// appended after the first pass and flagged as NewCard.
        /// </summary>
        public List<Punch> RunPunchCards(PromotionRequest request, IEnumerable<PunchCardPromotion> punchCardsPromotions)
        {
            PreProcessPromotionRequest(request);
            // Materialised once so both passes below see the same sorted cards without re-running
            // the sort.
            punchCardsPromotions = SortPunchCardPromotions(punchCardsPromotions).ToArray();
            
            var state = new InternalState(request.State, PromotionEngineData);

            // Items already holding a promotion become matches first, so punch conditions validate
            // against the remaining items.
            MatchItemsWithPromotion(state);

            var result = new List<Punch>();

            var punchCardsAppliedOnSale = ProcessPunchCards(state, punchCardsPromotions).ToArray();
            result.AddRange(punchCardsAppliedOnSale);
            var renewablePunchCardsAppliedOnSale = ProcessRenewablePunchCards(state, result, punchCardsPromotions).ToArray();
            result.AddRange(renewablePunchCardsAppliedOnSale);

            return result;
        }

        /// <summary>
        /// Validates each card's PunchCardConditions with no type filters and step 0, and emits a
        /// Punch only for cards that pass and yield a non-zero quantity. On success the condition
        /// matches stay committed in the shared state, so later cards see them.
        /// </summary>
        private IEnumerable<Punch> ProcessPunchCards(InternalState internalState,
                                             IEnumerable<PunchCardPromotion> punchCardsPromotions)
        {
            var punches = new List<Punch>();

            foreach (var punchCardPromotion in punchCardsPromotions)
            {
                // Aliases are cleared before each card is validated, and
                // CalculateMatchedPunchQuantity then looks up the card's items by the PunchItems
                // alias.
                internalState.Matches.ClearAliases();

                var conditions = punchCardPromotion.Promotion.PunchCardConditions;

                if (!ValidatePromotion(conditions, internalState, baseStep: 0, conditionTypesValidate: null, conditionTypesBlacklist: null))
                {
                    continue;
                }

                var quantity = CalculateMatchedPunchQuantity(internalState, punchCardPromotion);
                if (quantity == 0)
                {
                    continue;
                }

                var punch = new Punch {Id = punchCardPromotion.Id, Quantity = quantity};
                punches.Add(punch);
            }

            return punches;
        }

        /// <summary>
        /// Checks whether one promotion could still apply in active mode. ProductSetCondition is
        /// blacklisted and price checks are off (validateActions false), so only the non-product
        /// conditions decide. Attempt 0 makes a failing condition record its cause, whose category
        /// name is returned; on success the result is the name of None.
        /// </summary>
        public string ProcessCandidatePromotionsForActiveMode(PromotionRequest request, Promotion promotion)
        {
            var internalState = new InternalState(request.State, PromotionEngineData);
            var response = new PromotionResponse();
            var result = ValidatePromotion(response, promotion, internalState, 0, null, new List<string>{"ProductSetCondition"}, false);
            if (response.RejectedPromotions.Any() | !result)
            {
                return response.RejectedPromotions[0].PromotionRejectionCause.ToString();
            }

            return PromotionRejectionCause.None.ToString();
        }

        /// <summary>
        /// Selects renewable cards that reach TotalPunch with the punches just earned, for example
        /// CurrentPunch 4 plus one punch against TotalPunch 5. Each is cloned as a fresh card with
        /// CurrentPunch 0 and run again on the same state, repeating while any punch is still
        /// produced. Every punch from these passes is marked NewCard.
        /// </summary>
        private IEnumerable<Punch> ProcessRenewablePunchCards(InternalState internalState,
                                                      IEnumerable<Punch> punches,
                                                      IEnumerable<PunchCardPromotion> punchCardsPromotions)
        {
            var punchesAppliedOnSale = new List<Punch>();

            var renewablePunchCardsCompletedInCurrentSale = punchCardsPromotions
                .ToArray()
                .Where(punchCardPromotion => punchCardPromotion.RenewableCard)
                .Where(_ => _.CurrentPunch + punches.Where(p => p.Id == _.Id).Sum(p => p.Quantity) >= _.TotalPunch)
                .Select(c => new PunchCardPromotion
                                 {
                                     Id = c.Id,
                                     Promotion = c.Promotion,
                                     RenewableCard = c.RenewableCard,
                                     CurrentPunch = 0,
                                     TotalPunch = c.TotalPunch
                                 }).ToArray();

            // No completed renewable card means no second pass, and the empty list is returned.
            if (!renewablePunchCardsCompletedInCurrentSale.Any())
            {
                return punchesAppliedOnSale;
            }

            IEnumerable<Punch> punchesAttainedFromRenewalCards;
            // Each round reuses the same fresh clones with CurrentPunch 0. The loop ends once
            // ProcessPunchCards produces no punch, which depends on the state changes made by
            // earlier rounds through CalculateMatchedPunchQuantity.
            do
            {
                punchesAttainedFromRenewalCards = ProcessPunchCards(internalState, renewablePunchCardsCompletedInCurrentSale)
                    .ToArray();
                foreach (var punch in punchesAttainedFromRenewalCards)
                {
                    punch.NewCard = true;
                }

                punchesAppliedOnSale.AddRange(punchesAttainedFromRenewalCards);
            } while (punchesAttainedFromRenewalCards.Any());

            return punchesAppliedOnSale;
        }

        /// <summary>
        /// Sets the static MatchedItems.MatchSubItems flag from the request, which affects matching
        /// for every user of that class, not only this engine. When sub-items count, each child's
        /// Qty and QuantityPromo are multiplied in place by its parent's Qty.
        /// </summary>
        private static void PreProcessPromotionRequest(PromotionRequest request)
        {
            MatchedItems.MatchSubItems = request.ConsiderSubItems;
            if (request.ConsiderSubItems)
            {
                // Keyed by Seq. ToDictionary throws on duplicate Seq values, and the lookup below
                // throws if a parent Seq is absent.
                var saleItemsDictionary = request.State.Sale.SaleItems.ToDictionary(item => item.Seq);
                // Ordering by Level scales parents before their children, so multiplication
                // compounds down the tree. For example, parent Qty 2 with child Qty 3 gives child
                // 6, and a grandchild of Qty 1 under that child becomes 6.
                foreach (var item in request.State.Sale.SaleItems.OrderBy(item => item.Level))
                {
                    if (item.ParentInt.HasValue)
                    {
                        var saleItem = saleItemsDictionary[item.ParentInt.Value];
                        item.Qty *= saleItem.Qty;
                        item.QuantityPromo *= saleItem.Qty;
                    }
                }
            }
        }

        /// <summary>
        /// Returns how many punches this sale earns for a card. With no item matched under
        /// PunchItems, the card earns one punch per promotion id, guarded by the applied count.
        /// Otherwise matched quantity is capped at TotalPunch minus CurrentPunch, and the surplus
        /// above that cap is subtracted from the matched items' Qty and added to the applied count.
        /// </summary>
        private static int CalculateMatchedPunchQuantity(InternalState internalState, PunchCardPromotion promotion)
        {
            var matchedItems = internalState.Matches.Where(c => c.Alias == PunchItems).SelectMany(c => c.Items).ToList();
            var matchedQuantity = matchedItems.Sum(c => c.Qty);

            if (matchedQuantity == 0)
            {
                // A non-zero applied count means this id already took its one punch in this state,
                // so a second pass or a renewed card gets nothing.
                if (internalState.GetAppliedPromotionQty(promotion.Id) > 0)
                {
                    return 0;
                }
                internalState.IncrementAppliedPromotionQty(promotion.Id);
                return 1;
            }

            // For example, TotalPunch 10 and CurrentPunch 8 leave 2 punches needed.
            var neededPunches = promotion.TotalPunch - promotion.CurrentPunch;

            // Everything matched fits on the card, so all of it counts and no item quantity is
            // touched.
            if (matchedQuantity <= neededPunches)
            {
                return matchedQuantity;
            }

            // Continuing the example, items with Qty 3 and 2 give matchedQuantity 5 and a surplus
            // of 3. The loop takes all 3 from the first item, leaving it at Qty 0 and adding 3 to
            // the applied count, and the method returns 2.
            var matchedNeeded = matchedQuantity - neededPunches;

            foreach (var matchedItem in matchedItems)
            {
                var matchedCandidateQty = matchedItem.Qty;
                var qtyNeededFromCurrent = Math.Min(matchedNeeded, matchedCandidateQty);

                matchedItem.Qty -= qtyNeededFromCurrent;
                matchedNeeded -= qtyNeededFromCurrent;
                internalState.IncrementAppliedPromotionQty(promotion.Id, qtyNeededFromCurrent);

                if (matchedNeeded <= 0)
                {
                    break;
                }
            }

            return neededPunches;
        }

        /// <summary>
        /// Sort the promotions in the following order...
        /// "Returns promotions without questions (hasQuestion == false) first"
        /// "Then each of the sub-list sorted by Priority ascending"
        /// </summary>
        /// <param name="promotions">Promotions to sort.</param>
        /// <returns>The given promotions sorted.</returns>
        private static IEnumerable<Promotion> SortPromotions(IEnumerable<Promotion> promotions)
        {
            // Whether a promotion has a question is decided by any language entry with a non-blank
            // Question. OrderBy and ThenBy are stable, so promotions with equal question flag and
            // Priority keep their input order.
            return
                promotions.Select(promotion => new {promotion, hasQuestion = promotion.Languages.Any(language => !string.IsNullOrWhiteSpace(language.Question))})
                .OrderBy(c => c.hasQuestion ? 1 : 0)
                .ThenBy(c => c.promotion.Priority)
                .Select(c => c.promotion);
        }

        /// <summary>
        /// Keeps only promotions flagged Advertisable; the filter is lazy.
        /// </summary>
        public IEnumerable<Promotion> GetAdvertisablePromotions(IEnumerable<Promotion> promotions)
        {
            return promotions.Where(promotion => promotion.Advertisable);
        }

        /// <summary>
        /// Parses the XML lazily and then filters, so the elements are parsed again on each
        /// enumeration of the result.
        /// </summary>
        public IEnumerable<Promotion> GetAdvertisablePromotions(IEnumerable<XElement> promotionsElements)
        {
            var promotions = ParsePromotionElements(promotionsElements);
            return GetAdvertisablePromotions(promotions);
        }

        /// <summary>
        /// Same ordering rule as SortPromotions, read from each punch card's wrapped Promotion.
        /// </summary>
        private static IEnumerable<PunchCardPromotion> SortPunchCardPromotions(IEnumerable<PunchCardPromotion> punchCardPromotions)
        {
            return punchCardPromotions.Select(promotion => new { promotion, hasQuestion = promotion.Promotion.Languages.Any(language => !string.IsNullOrWhiteSpace(language.Question)) })
                .OrderBy(c => c.hasQuestion ? 1 : 0)
                .ThenBy(c => c.promotion.Promotion.Priority)
                .Select(c => c.promotion);
        }

        /// <summary>
        /// Runs a single promotion against the shared state. An already-applied promotion is
        /// revalidated first, which may add a removal to the response; evaluation then continues
        /// for new applications. The steps that follow are the not-allowed check, the exclusivity
        /// checks and one-time preprocessing. After those, the promotion is applied repeatedly
        /// while its applied count stays below AllowedQty and validation keeps succeeding.
        /// </summary>
        private void RunPromotion(InternalState internalState, Promotion promotion, PromotionResponse result,IEnumerable<string> conditionTypesValidate,IEnumerable<long> notAllowedPromotionIds)
        {
            //if it is already applied on the register, then check for revalidation
            if (internalState.RegisterState.Sale.AppliedPromotionsInt.Contains(promotion.Id))
            {
                // Revalidation only adds to RemovePromotions and rolls back its matches, so it
                // does not stop the code below from trying the promotion again.
                ReValidatePromotion(result, promotion, internalState, conditionTypesValidate);
            }

            if (notAllowedPromotionIds != null && notAllowedPromotionIds.Contains(promotion.Id))
            {
                // Recorded as a rejection with a bare notAllowed element, which GetRejectionCause
                // then categorises.
                RejectPromotion(result, promotion, "<notAllowed />");
                return;
            }

            // Exclusivity is only enforced for promotions that count toward the promotion limit.
            // Others skip both checks and can stack freely.
            if (promotion.CountTowardsPromotionLimit)
            {
                // Blocks an exclusive promotion in two cases. The first is that any counting
                // promotion was already applied in this response. The second is that the register
                // sale already holds a different promotion that is not in the every-day list.
                var exclusivePromotionAlreadyApplied =
                    promotion.Exclusive &&
                    (result.AppliedPromotions.Any(c => c.CountTowardsPromotionLimit) ||
                     internalState.RegisterState.Sale.AppliedPromotionsInt.Any(c => c != promotion.Id && !PromotionIsEveryDay(c)));

                // Blocks any counting promotion when an exclusive one is already in effect. That
                // is the case when the sale is flagged as having one, or when this response
                // applied a counting exclusive promotion. It is also the case when an id from the
                // configured exclusive list, other than this promotion, is applied in the response
                // or on the sale and is not every-day.
                var anotherExclusivePromotionAlreadyApplied =
                    internalState.RegisterState.Sale.HasExclusivePromotion ||
                    (result.AppliedPromotions.Any(c => c.ExclusivePromotion && c.CountTowardsPromotionLimit) ||
                     (_exclusivePromotionIds != null &&
                      (result.AppliedPromotions.Any(c => _exclusivePromotionIds.Contains(c.Id) && c.Id != promotion.Id && c.CountTowardsPromotionLimit) ||
                       internalState.RegisterState.Sale.AppliedPromotionsInt.Any(c => _exclusivePromotionIds.Contains(c) && c != promotion.Id && !PromotionIsEveryDay(c)))));

                if (exclusivePromotionAlreadyApplied || anotherExclusivePromotionAlreadyApplied)
                {
                    RejectPromotion(result, promotion, "<exclusivePromotion />");
                    return;
                }
            }

            // Runs condition and action preprocessing once per Promotion object, before the flag
            // below is set and before any validation uses it.
            PreProcessPromotion(internalState, promotion);

            // Set for the duration of the loop so that conditions, actions and the active-mode
            // filter below can read which promotion is running; cleared at the end.
            internalState.CurrentPromotion = promotion;

            var candidatesPromotionToApply = new List<string>();

            // In active mode, gathers one ActivePromotionCounter per group of items proposed for
            // this promotion but not yet applied under its id. Each loop iteration below consumes
            // the next counter, so each proposed group is tried once, in order.
            if (internalState.ActiveMode)
            {
                var unique = internalState.RegisterState.Sale.SaleItems
                    .Where(item =>
                    {
                        if (!string.IsNullOrEmpty(item.ActivePromotionId))
                        {
                            if (item.ActivePromotionId == internalState.CurrentPromotion.Id.ToString())
                            {
                                return item.ActivePromotionId != item.PromotionId.ToString();
                            }
                        }
                        return false;
                    })
                    .GroupBy(item => item.ActivePromotionCounter, item => item.ActivePromotionCounter)
                     .Select(group => group);

                foreach (var item in unique)
                {
                    candidatesPromotionToApply.Add(item.Key);
                }
            }

            int currentPromotionQty;
            // The applied count is read fresh on each pass. It includes applications registered by
            // MatchItemsWithPromotion and by earlier iterations, and it doubles as the attempt
            // number passed to validation.
            while ((currentPromotionQty = internalState.GetAppliedPromotionQty(promotion.Id)) < promotion.AllowedQty)
            {
                internalState.Matches.ClearAliases();
                // Reset each iteration; once the candidate counters are used up, later attempts
                // run without one.
                internalState.ActivePromotionCounter = null;

                if (candidatesPromotionToApply.Any())
                {
                    internalState.ActivePromotionCounter = candidatesPromotionToApply.First();
                    candidatesPromotionToApply.RemoveAt(0);
                }

                // This will help to associate promotion items from different tries.
                var promotionTrip = internalState.NewTrip();
                
                // With a non-zero attempt, a failing condition ends the loop without recording a
                // rejection, so a promotion that applied at least once is not also reported as
                // rejected. For example, with AllowedQty 3, two successes followed by a failure
                // leave no rejection; a price-rule failure is recorded on any attempt.
                if (ValidatePromotion(result, promotion, internalState, currentPromotionQty,
                    conditionTypesValidate, null))
                {
                    // The state is passed twice, once as the action state and once as the source
                    // of matches; both refer to the same object here.
                    ApplyPromotionActions(internalState, promotion, result, internalState, promotionTrip);
                    internalState.IncrementAppliedPromotionQty(promotion.Id);
                    continue;
                }

                break;
            }

            // Cleared so that code running outside this promotion does not see it as current.
            internalState.CurrentPromotion = null;
        }

        /// <summary>
        /// False whenever no every-day list was set.
        /// </summary>
        private bool PromotionIsEveryDay(long id)
        {
            return _everyDayPromotionIds != null && _everyDayPromotionIds.Contains(id);
        }

        /// <summary>
        /// Turns every sale item with a PromotionId into a match carrying its Eligible flag, so
        /// later promotions cannot reuse it. Applied counts are seeded from those items and from
        /// the sale's applied promotion list.
        /// </summary>
        private static void MatchItemsWithPromotion(InternalState internalState)
        {
            var itemsWithPromotion = internalState.RegisterState.Sale.SaleItems.Where(c => c.PromotionId > 0).ToList();
            foreach (var item in itemsWithPromotion)
            {
                internalState.Matches.CreateMatch(internalState.RegisterState.Sale, item.Seq, null, item.Eligible);
            }

            // One increment per distinct pair of promotion id and counter. For example, three
            // items of promotion 5 split across counters 1 and 2 give promotion 5 a count of 2.
            foreach (var item in itemsWithPromotion.Select(c => new KeyValuePair<long, int>(c.PromotionId, c.PromotionCounter)).Distinct())
            {
                internalState.IncrementAppliedPromotionQty(item.Key);
            }
            
            // Promotions listed as applied on the sale but with no item carrying their id still
            // get one count each, so AllowedQty and the single-punch guard treat them as used.
            internalState.RegisterState.Sale.AppliedPromotionsInt
                .Where(c => itemsWithPromotion.All(item => item.PromotionId != c)).ToList()
                .ForEach(c => internalState.IncrementAppliedPromotionQty(c));
        }

        /// <summary>
        /// The Preprocessed flag lives on the Promotion object, so a promotion reused across calls
        /// is preprocessed only once, with whichever state it first ran with.
        /// </summary>
        private void PreProcessPromotion(InternalState state, Promotion promotion)
        {
            if(promotion.Preprocessed)
                return;

            foreach (var c in promotion.Conditions)
            {
                c.PreProcess(state, promotion);
            }

            foreach (var a in promotion.Actions)
            {
                a.PreProcess(state, promotion);
            }

            promotion.Preprocessed = true;
        }

        /// <summary>
        /// Price-rule check over the promotion's PriceValidatingPromotionAction entries. Individual
        /// failures reject only when the individual rule is on. The summed decrease is checked
        /// whenever either rule flag is set, and a total of zero or less rejects with
        /// TotalPriceDidNotDecrease. No such actions means the promotion passes.
        /// </summary>
        private bool ValidateActions(Promotion promotion, InternalState state, out PromotionRejectionCause cause)
        {
            var isPriceRuleValid = true;
            cause = PromotionRejectionCause.None;

            if (PriceRuleConfiguration == null)
            {
                // Price rule is not active.
                return isPriceRuleValid;
            }

            if (PriceRuleConfiguration.ApplyTotalPromotionalPriceRule ||
                PriceRuleConfiguration.ApplyIndividualPromotionalPriceRule)
            {
                var actions = promotion.Actions.OfType<PriceValidatingPromotionAction>();

                if (actions.Any())
                {
                    decimal totalDecrease = 0;
                    foreach (var action in actions)
                    {
                        IEnumerable<decimal> regularAmount, promoAmount;

                        // It always validates the individual price to get the regular and promo amount.
                        if (!action.ValidatePrices(promotion, state, PriceRuleConfiguration, out regularAmount, out promoAmount) &&
                            PriceRuleConfiguration.ApplyIndividualPromotionalPriceRule)
                        {
                            cause = PromotionRejectionCause.IndividualPriceDidNotDecrease;

                            return false;
                        }
                        // The regular and promo amounts are paired by position. For example,
                        // regular amounts 10 and 5 with promo amounts 8 and 5 add a decrease of 2,
                        // which passes the total check.
                        for (var index = 0; index < regularAmount.Count(); index++)
                        {
                            var individualDecrease = regularAmount.ElementAt(index) - promoAmount.ElementAt(index);
                            totalDecrease += individualDecrease;
                        }
                    }

                    if (totalDecrease <= 0.0M)
                    {
                        isPriceRuleValid = false;
                        cause = PromotionRejectionCause.TotalPriceDidNotDecrease;
                    }
                }
            }

            return isPriceRuleValid;
        }

        /// <summary>
        /// Wraps condition and optional action validation in a match transaction. A failure rolls
        /// back every match the conditions made, so a partial pass leaves nothing behind. Success
        /// commits them for ApplyPromotionActions. A rejection is recorded for a failing condition
        /// only when one is reported, that is on attempt 0, and always for a price-rule failure.
        /// </summary>
        private bool ValidatePromotion(PromotionResponse response, Promotion promotion, InternalState state, int attempt,
            IEnumerable<string> conditionTypesValidate, IEnumerable<string> conditionTypesBlacklist, bool validateActions = true)
        {
            PromotionCondition conditionWithError = null;
            state.Matches.BeginTransaction();

            var conditions = promotion.Conditions;
            if (!ValidateConditions(conditions, state, attempt, conditionTypesValidate, conditionTypesBlacklist, out conditionWithError))
            {
                if (conditionWithError != null)
                {
                    RejectPromotion(response, promotion, conditionWithError);
                }
                state.Matches.RollbackTransaction();
                return false;
            }

            PromotionRejectionCause cause;
            if (validateActions && !ValidateActions(promotion, state, out cause))
            {
                RejectPromotion(response, promotion, cause);
                state.Matches.RollbackTransaction();
                return false;
            }

            state.Matches.CommitTransaction();
            return true;
        }

        /// <summary>
        /// Transaction-wrapped condition check without rejections or price rules, used for
        /// punch-card conditions; matches persist only on success.
        /// </summary>
        private bool ValidatePromotion(List<PromotionCondition> conditions, InternalState state, int baseStep,
            IEnumerable<string> conditionTypesValidate, IEnumerable<string> conditionTypesBlacklist)
        {
            PromotionCondition conditionWithError = null;

            state.Matches.BeginTransaction();

            if (!ValidateConditions(conditions, state, baseStep, conditionTypesValidate, conditionTypesBlacklist,
                out conditionWithError))
            {
                state.Matches.RollbackTransaction();
                return false;
            }
            state.Matches.CommitTransaction();
            return true;
        }

        /// <summary>
        /// Filters a cloned copy of the conditions by the white and black lists, then checks them
        /// in order and stops at the first failure. The failing condition is reported only when
        /// attempt is 0; later attempts return false with a null condition so callers skip
        /// rejecting.
        /// </summary>
        private bool ValidateConditions(List<PromotionCondition> conditions, InternalState state, int attempt,
            IEnumerable<string> conditionTypesValidate, IEnumerable<string> conditionTypesBlacklist,
             out PromotionCondition conditionWithError) 
        {
            var valid = true;
            conditionWithError = null;
            
            // Because FilterConditions clones by default, pruning here never changes the
            // promotion's own condition list.
            conditions = FilterConditions (conditions,
                conditionTypesValidate != null ? conditionTypesValidate.ToList() : null,
                conditionTypesBlacklist != null ? conditionTypesBlacklist.ToList() : null);

            // Reset before each validation so step-aware conditions start from the first step.
            state.ActiveCurrentStep = 0;
            foreach (var condition in conditions)
            {
                if (!condition.ValidateCondition(state))
                {
                    valid = false;
                    if (attempt > 0)
                        return false;
                    conditionWithError = condition;
                    break;
                }
            }

            return valid;
        }

        /// <summary>
        /// Returns the conditions that survive filtering by runtime type name, for example dropping
        /// every ProductSetCondition when it is blacklisted. By default the list is first
        /// deep-copied through BinaryFormatter, which requires every condition type in it to be
        /// serializable. Recursive calls pass preventClonage because the top-level copy already
        /// covers nested conditions.
        /// </summary>
        internal List<PromotionCondition> FilterConditions (List<PromotionCondition> conditions, IList<string> conditionsWhiteList, IList<string> conditionsBlackList, bool preventClonage = false)
        {
            if (!preventClonage)
            {
                //Clone input list up to struct depth:
                var bf = new BinaryFormatter ();
                using (var ms = new MemoryStream ()) {
                    bf.Serialize(ms, conditions);
                    ms.Seek(0, SeekOrigin.Begin);
                    conditions = (List<PromotionCondition>)bf.Deserialize (ms);
                }    
            }
            return conditions.Select(c => FilterConditions(c, conditionsWhiteList, conditionsBlackList)).Where(c => c != null).ToList();
        }


        /// <summary>
        /// A MultipleCondition is kept only if some child survives; the lists are applied to its
        /// children, not to the container type. Any other condition is dropped when a whitelist
        /// exists without its type name, or when the blacklist names it.
        /// </summary>
        PromotionCondition FilterConditions (PromotionCondition condition, IList<string> conditionsWhiteList, IList<string> conditionsBlackList)
        {
            var subConditionsContainerCondition = condition as MultipleCondition;
            if (subConditionsContainerCondition != null) 
            {
                // Reassigns the container's Conditions, which is only harmless because the outer
                // call cloned the tree; hence preventClonage true here.
                subConditionsContainerCondition.Conditions = FilterConditions (subConditionsContainerCondition.Conditions, conditionsWhiteList, conditionsBlackList, true);
                if (subConditionsContainerCondition.Conditions.Count == 0)
                    return null;
                return subConditionsContainerCondition;
            }
            var conditionName = condition.GetType ().Name;
            if (conditionsWhiteList != null && !conditionsWhiteList.Contains (conditionName))
                return null;
            if (conditionsBlackList != null && conditionsBlackList.Contains (conditionName))
                return null;
            return condition;
        }

        /// <summary>
        /// Used for price-rule failures: the enum is stored directly and its name added as the
        /// cause text, with no XML parsing.
        /// </summary>
        private void RejectPromotion(PromotionResponse response, Promotion promotion, PromotionRejectionCause cause)
        {
            var rejectedPromotion = new RejectedPromotion
            {
                Id = promotion.Id,
                Name = promotion.Name,
                ShortDescription = promotion.ShortDescription,
                LongDescription = promotion.LongDescription,
                Languages = promotion.Languages,
                PromotionRejectionCause = cause
            };

            rejectedPromotion.Causes.Add(cause.ToString());
            response.RejectedPromotions.Add(rejectedPromotion);
        }

        /// <summary>
        /// Serialises the failing condition to XML and decodes the bytes as UTF-8.
        /// GetRejectionCause then categorises the promotion by that element.
        /// </summary>
        private void RejectPromotion(PromotionResponse response, Promotion promotion, PromotionCondition condition)
        {
            string cause;
            using (var stream = new MemoryStream())
            {
                condition.ToXml(stream);
                cause = Encoding.UTF8.GetString(stream.ToArray());
            }
            RejectPromotion(response, promotion, cause);
        }

        /// <summary>
        /// Records a rejection whose cause must be XML element text, because the category is
        /// derived by parsing it through ParsePromotionRejectionCause.
        /// </summary>
        private void RejectPromotion(PromotionResponse response, Promotion promotion, string cause)
        {
            var rejectedPromotion = new RejectedPromotion
                                        {
                                            Id = promotion.Id,
                                            Name = promotion.Name,
                                            ShortDescription = promotion.ShortDescription,
                                            LongDescription = promotion.LongDescription,
                                            Languages = promotion.Languages
                                        }; 
            rejectedPromotion.Causes.Add(cause);
            var promotionRejectionCause = ParsePromotionRejectionCause(rejectedPromotion);
            rejectedPromotion.PromotionRejectionCause = promotionRejectionCause;
            response.RejectedPromotions.Add(rejectedPromotion);
        }

        /// <summary>
        /// Produces one AppliedPromotion for a single application. It is built from the action
        /// responses, any item splits needed for this trip's matches, and the matched items with
        /// their eligibility. RunPromotions later merges entries with the same id.
        /// </summary>
        private void ApplyPromotionActions(InternalState state, Promotion promotion, PromotionResponse response, InternalState internalState, int promotionTrip)
        {
            // Null responses from actions are dropped, and the list is materialised so split
            // responses can be appended.
            var promotionResponses = promotion.Actions.SelectMany(x => x.ApplyAction(state)).Where(x => x != null).ToList();
            // Only matches tagged with this application's trip belong to it; matches from earlier
            // applications or promotions are excluded.
            var matches = internalState.Matches.Where(m => m.Trip == promotionTrip).ToList();

            foreach (var singleMatch in matches.SelectMany(c => c.Items))
            {
                PromotionEngine.Core.ActionResponses.SplitItemResponse splitResponse;
                // May split a sale item whose match covers only part of its quantity; the
                // resulting SplitItemResponse is reported alongside the action responses.
                internalState.Matches.MatchSplitting(singleMatch, internalState.RegisterState.Sale, out splitResponse);
                if (splitResponse != null)
                    promotionResponses.Add(splitResponse);
            }

            var items = matches
                .SelectMany(m => m.Items
                    .Select(i => new PromotionItem { Seq = i.Seq, Qty = i.Qty, Eligible = m.Eligible }))
                .ToList();

            var hasPunchCards = promotion.PunchCardConditions.Count > 0;

            // Checked only on the top-level Conditions list; conditions nested inside a
            // MultipleCondition are not inspected here.
            var hasConditionsThatImplyMultipleItems = promotion.Conditions.OfType<SaleAmountCondition>().Any() ||
                promotion.Conditions.OfType<ItemsQuantityCondition>().Any();

            // An ineligible item counted toward a condition without receiving the promotion, which
            // marks the promotion as depending on other products.
            var hasConditionsThatImplyIneligibleItems = items.Any(item => !item.Eligible);

            // If one of the following is true, then the promotion depends on other products:
            // 1 - There are punch cards defined.
            // 2 - SaleAmountCondition is present in any of the conditions branches.
            // 3 - ItemsQuantityCondition is present in any of the conditions branches.
            // 4 - Any of the promotion items used to validate the promotions are not qualified
            //     to apply the promotion but counter for a condition (e.g. product set condition).
            var dependsOnOtherProducts = hasPunchCards || hasConditionsThatImplyMultipleItems || hasConditionsThatImplyIneligibleItems;

            // Starts with TotalCount 1 and a single action set; the aggregation in RunPromotions
            // adds further sets for the same id.
            var appliedPromotion = new AppliedPromotion
                                       {
                                           Id = promotion.Id,
                                           Languages = promotion.Languages,
                                           TotalCount = 1,
                                            ActionSet = new List<ActionSetItem> 
                                           {
                                               new ActionSetItem
                                               {
                                                    Actions = promotionResponses,
                                                    Items = items
                                               } 
                                           },
                                           ExclusivePromotion = promotion.Exclusive,
                                           Type = promotion.Type,
                                           ShowIndividualPrices = promotion.ShowIndividualPrices,
                                           DependsOnOtherProducts = dependsOnOtherProducts,
                                           CountTowardsPromotionLimit = promotion.CountTowardsPromotionLimit
                                       };
            response.AppliedPromotions.Add(appliedPromotion);
        }

        /// <summary>
        /// Rechecks a promotion already on the sale. On the first failing condition it queues a
        /// RemovePromotion carrying that condition's XML and derived category. The transaction is
        /// always rolled back, so revalidation never leaves matches behind, and the removal is
        /// added in the finally block.
        /// </summary>
        private void ReValidatePromotion(PromotionResponse response, Promotion promotion, InternalState state, IEnumerable<string> conditionTypesValidate)
        {
            RemovePromotion removePromotion = null;

            try 
            {
                state.Matches.BeginTransaction();
                var blackList = new List<string>();
                List<PromotionCondition> conditions;
                // With no type filter, every condition except product sets is rechecked. With a
                // filter, only the listed types are rechecked, and product sets only when
                // explicitly named.
                if (conditionTypesValidate == null)
                {
                    // Product set conditions are not re-validated.
                    blackList.Add("ProductSetCondition");
                    conditions = FilterConditions(promotion.Conditions, null, blackList);
                }
                else
                {
                    // Only allow re-validation for the specified condition types.
                    if (!conditionTypesValidate.Contains("ProductSetCondition"))
                    {
                        blackList.Add("ProductSetCondition");
                    }
                    conditions = FilterConditions(promotion.Conditions, conditionTypesValidate.ToList(), blackList);
                }
                
                // The step counter advances once per condition that passes, so step-aware
                // conditions know their position in the filtered list.
                state.ActiveCurrentStep = 0;
                foreach (var condition in conditions)
                {
                    if (condition.RevalidateCondition(state))
                    {
                        state.ActiveCurrentStep++;
                        continue;
                    }

                    removePromotion = new RemovePromotion
                    {
                        Id = promotion.Id,
                        ShortDescription = promotion.ShortDescription,
                        LongDescription = promotion.LongDescription,
                    };

                    using (var stream = new MemoryStream())
                    {
                        condition.ToXml(stream);
                        removePromotion.Causes.Add(Encoding.UTF8.GetString(stream.ToArray()));
                        var promotionRejectionCause = ParsePromotionRemoveCause(removePromotion);
                        removePromotion.PromotionRejectionCause = promotionRejectionCause;
                        // Returning here still runs the finally block, which rolls back the
                        // transaction and adds the removal to the response.
                        return;
                    }

                }
            }
            finally
            {
                state.Matches.RollbackTransaction();

                if (removePromotion != null)
                    response.RemovePromotions.Add(removePromotion);
            }
        }

        #region PromotionEngineCore Utilities

        /// <summary>
        /// Set value for exclusive Promotion Ids.
        /// </summary>
        public void SetExclusivePromotionIds(IEnumerable<long> exclusivePromotionIds)
        {
            // Replaces the stored reference. Passing null turns off the configured-list part of
            // the exclusivity check in RunPromotion.
            _exclusivePromotionIds = exclusivePromotionIds;
        }

        public void SetEveryDayPromotionIds(IEnumerable<long> everyDayPromotionIds)
        {
            // Replaces the stored reference; with null, PromotionIsEveryDay returns false for
            // every id.
            _everyDayPromotionIds = everyDayPromotionIds;
        }

        #endregion
    }
}
