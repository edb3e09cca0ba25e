/*
 * Serializable data holder pairing a plugin instance's id with its descriptor, context and state.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Plugins {

    [Serializable]
    public class PluginInstanceInfo {

        public Guid Id { get; set; }

        public PluginDescriptor Descriptor { get; set; }

        public PluginContext Context { get; set; }

        public PluginState State { get; set; }
    }
}
