using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Exceptions
{
    /// <summary>The topology names a node, node type or service that it does not define.</summary>
    [Serializable]
    public class InvalidTopologyException : Exception
    {
        public InvalidTopologyException(string message) : base(message)
        {
        }

        protected InvalidTopologyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>The service proxy for a contract could not be generated or compiled.</summary>
    [Serializable]
    public class ProxyCompilationException : Exception
    {
        public ProxyCompilationException(string message) : base(message)
        {
        }

        protected ProxyCompilationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>A framework type is not as the framework expects, e.g. a generated proxy without its constructor.</summary>
    [Serializable]
    public class UnexpectedFrameworkException : Exception
    {
        public UnexpectedFrameworkException(string message) : base(message)
        {
        }

        protected UnexpectedFrameworkException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
