/*
 * Adds no members to Exception; both constructors pass the message and optional inner exception to
 * the base.
 */
using System;

namespace SYROTO.NewPOS.Configuration.Core
{
    public class ConfigurationException : Exception
    {
        public ConfigurationException(string message)
            : base(message) { }

        public ConfigurationException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
