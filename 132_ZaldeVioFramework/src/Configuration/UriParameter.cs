/*
 * Reads a Uri configuration value; blank or null text yields null instead of throwing.
 */
namespace ZaldeVio.Framework.Configuration
{
    using System;

    [Serializable]
    public class UriParameter : Parameter<Uri>
    {
        public UriParameter(string name, string description)
            : base(name, description)
        {
        }

        protected override Uri StringToValue(string s)
        {
            // new Uri(string) accepts only absolute addresses and throws UriFormatException for
            // anything else.
            return string.IsNullOrWhiteSpace(s) ? null : new Uri(s);
        }
    }
}
