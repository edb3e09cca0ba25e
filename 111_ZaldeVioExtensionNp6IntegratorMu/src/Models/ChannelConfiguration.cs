/*
 * Holds a channel type name and its named string parameters.
 */
using System.Collections.Generic;

namespace ZaldeVio.Extension.Np6Integrator.Multichannel.Models
{
    public class ChannelConfiguration
    {
        public string ChannelType { get; set; }

        public IDictionary<string, string> Parameters { get; set; }
    }
}
