using System;

namespace PromotionEngine.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown when the given redemption mode is not valid.
    /// </summary>
    public class InvalidRedemptionModeException : PromotionEngineException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidRedemptionModeException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidRedemptionModeException(String message)
            : base("Invalid Redeption Mode: " + message)
        {
        }
    }
}
