/*
 * Declares the configuration section for one channel: a channel type string plus a list of string
 * key/value entries holding that channel's settings.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.Multichannel.Configuration
{
    public class ChannelConfiguration : ConfigurationSectionHolder
    {
        public readonly StringParameter ChannelType = new StringParameter("ChannelType", "Indicates the Channel Type to be used.");
        /// <summary>
        /// Each entry is a nested KeyValueConfiguration section holding one Key and one Value
        /// string.
        /// </summary>
        public readonly ListSectionHolder<KeyValueConfiguration> Parameters = new ListSectionHolder<KeyValueConfiguration>("Parameters", "A sequence of key/value of string/string parameters.");

        public ChannelConfiguration() 
            : base("Channel", "Configuration of a single channel.")
        {
        }
    }
}
