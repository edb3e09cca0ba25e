using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace ZaldeVio.Framework.Common.Network
{
    /// <summary>The WCF bindings that the services and their clients share.</summary>
    public static class Bindings
    {
        private static readonly object ConfigurationLock = new object();

        /// <summary>A new WebHttpBinding without size limits on messages.</summary>
        public static WebHttpBinding WebHttpBinding
        {
            get
            {
                // One at a time: a new binding reads the bindings section, and Mono's System.Configuration fails
                // ("Collection was modified") when two threads read it at once, as two plugins opening their hosts do.
                WebHttpBinding binding;
                lock (ConfigurationLock)
                    binding = new WebHttpBinding
                    {
                        MaxReceivedMessageSize = int.MaxValue,
                        MaxBufferSize = int.MaxValue,
                        MaxBufferPoolSize = int.MaxValue
                    };
                binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                binding.ReaderQuotas.MaxDepth = 256;
                return binding;
            }
        }
    }

    /// <summary>Compares URIs on the given components only, e.g. the host name ignoring case.</summary>
    public class UriComparer : IEqualityComparer<Uri>
    {
        private readonly UriComponents _components;
        private readonly UriFormat _format;
        private readonly StringComparison _comparison;

        public UriComparer(UriComponents components, UriFormat format, StringComparison comparison)
        {
            _components = components;
            _format = format;
            _comparison = comparison;
        }

        public bool Equals(Uri x, Uri y)
        {
            if (x == null || y == null) return x == y;
            return Uri.Compare(x, y, _components, _format, _comparison) == 0;
        }

        public int GetHashCode(Uri obj)
        {
            var part = obj.GetComponents(_components, _format);
            return _comparison == StringComparison.InvariantCultureIgnoreCase || _comparison == StringComparison.OrdinalIgnoreCase || _comparison == StringComparison.CurrentCultureIgnoreCase
                ? part.ToUpperInvariant().GetHashCode()
                : part.GetHashCode();
        }
    }
}
