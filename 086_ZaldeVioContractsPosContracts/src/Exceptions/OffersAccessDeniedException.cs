using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.PosContracts.Exceptions
{
    /// <summary>
    /// Exception that is thrown when offers response has Invalid Access
    /// </summary>
    [Serializable]
    public class OffersAccessDeniedException : Exception
    {
        /// <summary>
        /// Constructor of Offers Access Denied exception which will be thrown each time when offers response status is Access Denied
        /// </summary>
        public OffersAccessDeniedException(string msg)
            : base(StringExtensions.Fmt("Offers Access Denied. Message: {0}", msg))
        {
        }

        /// <summary>
        /// Constructor of Offers Access Denied exception
        /// </summary>
        public OffersAccessDeniedException()
        {
        }

        /// <summary>
        /// Constructor of Offers Access Denied exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public OffersAccessDeniedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor of Offers Access Denied exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected OffersAccessDeniedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
    /// <summary>
    /// Exception that is thrown when response has Inactive loyalty card
    /// </summary>
    [Serializable]
    public class OffersInactiveLoyaltyCardException : Exception
    {
        /// <summary>
        /// Constructor of Inactive loyalty card exception which will be thrown each time when
        /// response has Inactive loyalty card value
        /// </summary>
        public OffersInactiveLoyaltyCardException(int tagId)
            : base(StringExtensions.Fmt("Invalid Tag Id: {0}", tagId))
        {
        }

        /// <summary>
        /// Constructor of Inactive loyalty card exception
        /// </summary>
        public OffersInactiveLoyaltyCardException()
        {
        }

        /// <summary>
        /// Constructor of Inactive loyalty card exception
        /// </summary>
        /// <param name="message">Message</param>
        public OffersInactiveLoyaltyCardException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of Inactive loyalty card exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public OffersInactiveLoyaltyCardException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor of Inactive loyalty card exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected OffersInactiveLoyaltyCardException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Exception that is thrown when response has invalid loyalty card
    /// </summary>
    [Serializable]
    public class OffersInvalidLoyaltyCardException : Exception
    {
        /// <summary>
        /// Constructor of Invalid loyalty card exception which will be thrown each time when
        /// response has Invalid loyalty card value
        /// </summary>
        public OffersInvalidLoyaltyCardException(int tagId)
            : base(StringExtensions.Fmt("Invalid Tag Id: {0}", tagId))
        {
        }

        /// <summary>
        /// Constructor of Invalid loyalty card exception
        /// </summary>
        public OffersInvalidLoyaltyCardException()
        {
        }

        /// <summary>
        /// Constructor of Invalid loyalty card exception
        /// </summary>
        /// <param name="message">Message</param>
        public OffersInvalidLoyaltyCardException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of Invalid loyalty card exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public OffersInvalidLoyaltyCardException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor of Invalid loyalty card exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected OffersInvalidLoyaltyCardException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Exception that is thrown when response has invalid reward
    /// </summary>
    [Serializable]
    public class OffersInvalidRewardException : Exception
    {
        /// <summary>
        /// Constructor of Invalid reward exception which will be thrown each time when
        /// response has Invalid reward value
        /// </summary>
        public OffersInvalidRewardException(int tagId)
            : base(StringExtensions.Fmt("Invalid Tag Id: {0}", tagId))
        {
        }

        /// <summary>
        /// Constructor of Invalid reward exception
        /// </summary>
        public OffersInvalidRewardException()
        {
        }

        /// <summary>
        /// Constructor of Invalid reward exception
        /// </summary>
        /// <param name="message">Message</param>
        public OffersInvalidRewardException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of Invalid reward exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public OffersInvalidRewardException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor of Invalid reward exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected OffersInvalidRewardException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Exception that is thrown when response has invalid session id
    /// </summary>
    [Serializable]
    public class OffersInvalidSessionIdException : Exception
    {
        /// <summary>
        /// Constructor of Invalid session id exception which will be thrown each time
        /// response has Invalid Session Id value
        /// </summary>
        public OffersInvalidSessionIdException(string sessionId)
            : base(StringExtensions.Fmt("Invalid Session Id: {0}", sessionId))
        {
        }

        /// <summary>
        /// Constructor of Invalid session id exception
        /// </summary>
        public OffersInvalidSessionIdException()
        {
        }

        /// <summary>
        /// Constructor of Invalid session id exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public OffersInvalidSessionIdException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor of Invalid session id exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected OffersInvalidSessionIdException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Exception that is thrown when response has invalid Tag Id
    /// </summary>
    [Serializable]
    public class OffersInvalidTagIdException : Exception
    {
        /// <summary>
        /// Constructor of Invalid tag Id exception which will be thrown each time when
        /// response has Invalid Tag Id value
        /// </summary>
        public OffersInvalidTagIdException(int tagId)
            : base(StringExtensions.Fmt("Invalid Tag Id: {0}", tagId))
        {
        }

        /// <summary>
        /// Constructor of Invalid tag Id exception
        /// </summary>
        public OffersInvalidTagIdException()
        {
        }

        /// <summary>
        /// Constructor of Invalid tag Id exception
        /// </summary>
        /// <param name="message">Message</param>
        public OffersInvalidTagIdException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor of Invalid tag Id exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="inner">Inner exception</param>
        public OffersInvalidTagIdException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor of invalid tag id exception
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected OffersInvalidTagIdException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
