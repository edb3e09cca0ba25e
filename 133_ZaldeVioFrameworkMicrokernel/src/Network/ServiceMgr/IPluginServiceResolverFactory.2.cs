/*
 * Creates a plugin service resolver from a plugin's Guid.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    public interface IPluginServiceResolverFactory
    {
        IPluginServiceResolver CreateNew(Guid pluginId);
    }
}
