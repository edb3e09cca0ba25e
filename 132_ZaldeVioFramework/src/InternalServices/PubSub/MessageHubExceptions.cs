/*
 * Defines the message hub's exception types: four concrete exceptions share an abstract base. Each
 * follows the standard exception constructor set, and each adds a protected serialization
 * constructor. Catching MessageHubException handles all four at once, while catching a specific
 * subclass picks out one condition.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.InternalServices.PubSub
{
    /// <summary>
    /// Adds no members of its own. The exception's type name is the only thing that sets it apart
    /// from its siblings.
    /// </summary>
    [Serializable]
    public class AcknowledgmentTimeoutException : MessageHubException
    {
        public AcknowledgmentTimeoutException()
        {
        }

        public AcknowledgmentTimeoutException(string message)
            : base(message)
        {
        }

        public AcknowledgmentTimeoutException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// This constructor lets the runtime rebuild the exception when a serialized exception is
        /// deserialized.
        /// </summary>
        protected AcknowledgmentTimeoutException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Abstract with only protected constructors, so it can only be raised through one of its
    /// subclasses.
    /// </summary>
    [Serializable]
    public abstract class MessageHubException : Exception
    {
        protected MessageHubException()
        {
        }

        protected MessageHubException(string message)
            : base(message)
        {
        }

        protected MessageHubException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Passes the serialized data through to Exception, so subclasses that add no fields need
        /// nothing more than this.
        /// </summary>
        protected MessageHubException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Shaped exactly like its siblings, so adding another one means copying this pattern and
    /// deriving from MessageHubException.
    /// </summary>
    [Serializable]
    public class NegativeAcknowledgmentException : MessageHubException
    {
        public NegativeAcknowledgmentException()
        {
        }

        public NegativeAcknowledgmentException(string message)
            : base(message)
        {
        }

        public NegativeAcknowledgmentException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected NegativeAcknowledgmentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Thrown under its own type so callers can tell this case apart from the timeout exceptions.
    /// </summary>
    [Serializable]
    public class NoSubscribersException : MessageHubException
    {
        public NoSubscribersException()
        {
        }

        public NoSubscribersException(string message)
            : base(message)
        {
        }

        public NoSubscribersException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected NoSubscribersException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Kept separate from AcknowledgmentTimeoutException even though both share the same base and
    /// constructors.
    /// </summary>
    [Serializable]
    public class RequestTimeoutException : MessageHubException
    {
        public RequestTimeoutException()
        {
        }

        public RequestTimeoutException(string message)
            : base(message)
        {
        }

        public RequestTimeoutException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected RequestTimeoutException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
