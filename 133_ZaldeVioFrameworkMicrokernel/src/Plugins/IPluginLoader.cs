/*
 * Disposable loader with Create, Resolve, Prepare and Load steps for one plugin.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    public interface IPluginLoader : IDisposable
    {
        IPlugin Create();
        void Resolve();
        void Prepare();
        void Load();
    }
}
