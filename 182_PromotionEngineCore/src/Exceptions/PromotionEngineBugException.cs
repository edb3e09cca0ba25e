/*
 * Subtype of PromotionEngineException, so handlers for the base type also catch it; its
 * constructors only forward their arguments to the base.
 */
using System;

namespace PromotionEngine.Core.Exceptions
{
    [Serializable]
    public class PromotionEngineBugException : PromotionEngineException
    {
        public PromotionEngineBugException() { }

        public PromotionEngineBugException(string message)
            : base(message)
        { }

        public PromotionEngineBugException(string message, Exception inner)
            : base(message, inner)
        { }
    }
}
