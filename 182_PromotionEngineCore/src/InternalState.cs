/*
 * Holds the mutable state of one promotion evaluation: the register state, the shared
 * MatchedItems, optional data access, the promotion being evaluated and the active-mode step
 * fields. It also keeps a per-promotion count of how many times each promotion has been applied.
 * NewTrip passes straight through to the matches.
 */
using System.Collections.Generic;
using PromotionEngine.Core.DataAccess;

namespace PromotionEngine.Core
{
    class InternalState
    {
        internal State RegisterState { get { return _registerState; } }

        internal MatchedItems Matches { get { return _matches; } }

        internal IPromotionEngineData PromotionEngineData { get { return _promotionEngineData; } }

        public Promotion CurrentPromotion { get; set; }

        /// <summary>
        /// Promotion id mapped to the times it has been applied. Ids that are not present read as
        /// zero.
        /// </summary>
        readonly Dictionary<long, int> _appliedPromotionsQty = new Dictionary<long, int>();
        readonly MatchedItems _matches = new MatchedItems();
        readonly State _registerState;
        readonly IPromotionEngineData _promotionEngineData;

        /// <summary>
        /// promotionEngineData is optional and stays null when omitted, so PromotionEngineData may
        /// be null.
        /// </summary>
        internal InternalState(State registerState, IPromotionEngineData promotionEngineData = null)
        {
            _registerState = registerState;
            _promotionEngineData = promotionEngineData;
        }

        public bool ActiveMode { get; set; }

        public string ActivePromotionCounter { get; set; }

        public int ActiveCurrentStep { get; set; }

        public int NewTrip()
        {
            return Matches.NewTrip();
        }

        /// <summary>
        /// When the id is absent, TryGetValue leaves existingCount at 0. An unapplied promotion
        /// therefore reports 0 without adding an entry.
        /// </summary>
        public int GetAppliedPromotionQty(long promotionId)
        {
            int existingCount;
            _appliedPromotionsQty.TryGetValue(promotionId, out existingCount);
            return existingCount;
        }

        public int IncrementAppliedPromotionQty(long promotionId)
        {
            return IncrementAppliedPromotionQty(promotionId, 1);
        }

        /// <summary>
        /// Stores and returns the new running total, for example an existing 2 incremented by 3
        /// gives 5. The first increment creates the entry.
        /// </summary>
        public int IncrementAppliedPromotionQty(long promotionId, int count)
        {
            int existingCount = GetAppliedPromotionQty(promotionId);
            return _appliedPromotionsQty[promotionId] = existingCount + count;
        }
    }
}
