/*
 * Enables or disables tracing globally or for one plugin by Guid.
 */
namespace ZaldeVio.Framework.InternalServices
{
    using System;

    public interface ITraceSwitch
    {
        void Enable();

        void Disable();

        void Enable(Guid pluginId);

        void Disable(Guid pluginId);
    }
}
