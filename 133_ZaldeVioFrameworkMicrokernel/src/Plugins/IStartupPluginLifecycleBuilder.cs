/*
 * Fluent builder for a startup lifecycle. Each method takes an action for a before or after point
 * around creating plugins, loading and starting infrastructure, and handling the rest. Each
 * returns the builder so calls chain, and Build yields the IPluginLifecycle to run.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    public interface IStartupPluginLifecycleBuilder
    {
        IStartupPluginLifecycleBuilder BeforeCreatingPlugins(Action action);
        IStartupPluginLifecycleBuilder AfterCreatingPlugins(Action action);
        IStartupPluginLifecycleBuilder BeforeLoadingInfrastructure(Action action);
        IStartupPluginLifecycleBuilder AfterLoadingInfrastructure(Action action);
        IStartupPluginLifecycleBuilder BeforeStartingInfrastructure(Action action);
        IStartupPluginLifecycleBuilder AfterStartingInfrastructure(Action action);
        IStartupPluginLifecycleBuilder BeforeHandlingRemaining(Action action);
        IStartupPluginLifecycleBuilder AfterHandlingRemaining(Action action);
        IPluginLifecycle Build();
    }
}
