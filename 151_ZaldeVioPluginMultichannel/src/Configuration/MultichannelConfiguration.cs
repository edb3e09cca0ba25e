/*
 * Declares the root Multichannel configuration section, holding a store identifier and a list of
 * channel sections.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.Multichannel.Configuration
{
    public class MultichannelConfiguration : ConfigurationSectionHolder
    {
        public readonly IntParameter StoreId;
        public readonly ListSectionHolder<ChannelConfiguration> Channels;

        public MultichannelConfiguration()
            : base("Multichannel", "Multichannel Root Configuration Section.")
        {
            // A default of 0 is set on this parameter.
            StoreId = new IntParameter("StoreId", "The Store ID to be used in requests to channels.") { DefaultValue = 0 };
            // Per the description, the list is read in order of preference, so reordering entries
            // changes which channel is preferred.
            Channels = new ListSectionHolder<ChannelConfiguration>("Channels", "List of channels to be used, ordered by preference.");
        }
    }
}
