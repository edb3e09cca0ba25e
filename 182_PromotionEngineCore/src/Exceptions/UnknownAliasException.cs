/*
 * Exception for an alias that cannot be resolved; the alias is kept in Alias. The one-argument
 * constructor builds the message as "Unknown alias: " followed by the alias, and the others take
 * the caller's message.
 */
namespace PromotionEngine.Core.Exceptions
{
    using System;

    [Serializable]
    public class UnknownAliasException : PromotionEngineException
    {
        public string Alias { get; private set; }

        // Constructors
        public UnknownAliasException(string alias)
            : base("Unknown alias: " + alias)
        {
            Alias = alias;
        }

        public UnknownAliasException(string alias, string message)
            : base(message)
        {
            Alias = alias;
        }

        public UnknownAliasException(string alias, string message, Exception inner)
            : base(message, inner)
        {
            Alias = alias;
        }
    }
}
