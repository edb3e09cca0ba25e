/*
 * Declares a configuration section holding one string key and one string value; channel sections
 * collect these in their Parameters list.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.Multichannel.Configuration
{
    public class KeyValueConfiguration : ConfigurationSectionHolder
    {
        public readonly StringParameter Key = new StringParameter("Key", "The key of this configuration.");
        public readonly StringParameter Value = new StringParameter("Value", "The value of this configuration.");

        public KeyValueConfiguration()
            : base("KeyValue", "Represents a key/value pair of string/string configuration")
        {
        }
    }
}
