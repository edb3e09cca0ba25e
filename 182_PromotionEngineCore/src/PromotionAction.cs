/*
 * Base for promotion effects: each concrete action turns the shared InternalState into responses,
 * with a preprocessing hook that does nothing unless overridden.
 */
using System;
using System.Collections.Generic;
using PromotionEngine.Core.Actions;
using PromotionEngine.Core.ActionResponses;
using PromotionEngine.Core.Conditions;

namespace PromotionEngine.Core
{
    [Serializable]
    public abstract class PromotionAction
    {
        internal abstract IEnumerable<PromotionActionResponse> ApplyAction(InternalState state);

        internal virtual void PreProcess(InternalState state, Promotion promotion) { }
    }
}
