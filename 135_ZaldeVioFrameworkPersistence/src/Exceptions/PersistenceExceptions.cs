using System;

namespace ZaldeVio.Framework.Exceptions.Persistence
{
    /// <summary>
    /// A save was refused because a document changed since the session read it (optimistic concurrency).
    /// </summary>
    [Serializable]
    public class ConcurrencyException : Exception
    {
        public ConcurrencyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The database server did not answer the client.
    /// </summary>
    [Serializable]
    public class DatabaseCannotBeReachedException : Exception
    {
        public DatabaseCannotBeReachedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The database server process exited while it was starting.
    /// </summary>
    [Serializable]
    public class DatabaseCannotBeStartedException : Exception
    {
        public DatabaseCannotBeStartedException(string message)
            : base(message)
        {
        }
    }
}
