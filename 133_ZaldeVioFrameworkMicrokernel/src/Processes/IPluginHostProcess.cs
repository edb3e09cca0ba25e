/*
 * A restartable process hosting plugin instances that creates app domain wrappers from name,
 * evidence and setup, and collects garbage.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Framework.Microkernel.Processes
{
    public interface IPluginHostProcess : IResettableProcess
    {
        IEnumerable<PluginInstance> PluginInstances { get; }
        IAppDomainWrapper CreateDomain(string friendlyName, Evidence securityInfo, AppDomainSetup info);
        void CollectGarbage();
    }
}
