/*
 * Base exception type; each constructor passes its arguments straight to System.Exception.
 */
using System;

namespace PromotionEngine.Core.Exceptions
{
    /// <summary>
    /// Serializable is not inherited, so each subclass must repeat the attribute.
    /// </summary>
    [Serializable]
    public class PromotionEngineException : Exception
    {
        public PromotionEngineException() { }

        public PromotionEngineException(string message)
            : base(message)
        { }

        public PromotionEngineException(string message, Exception inner)
            : base(message, inner)
        { }
    }
}
