using System;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Framework.Microkernel
{
    /// <summary>
    /// AppDomain wrapper factory.
    /// </summary>
    public interface IAppDomainWrapperFactory
    {
        /// <summary>
        /// Creates the specified appdomain wrapper.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns>The appdomain wrapper</returns>
        IAppDomainWrapper Create(PluginInstance instance);

        /// <summary>
        /// Creates the on another process.
        /// </summary>
        /// <param name="processName">Name of the process.</param>
        /// <param name="instance">The instance.</param>
        /// <returns>The appdomain wrapper</returns>
        IAppDomainWrapper CreateOnAnotherProcess(string processName, PluginInstance instance);
    }
}
