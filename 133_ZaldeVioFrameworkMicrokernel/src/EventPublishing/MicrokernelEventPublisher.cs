/*
 * Publishes events onto the message hub in two ways. It can publish directly, tagged only with the
 * instance name. As a resolver provider, it also hands each plugin that asks for IEventPublisher
 * its own PluginEventPublisher, bound to that plugin's context and descriptor.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.EventPublishing;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.PubSub;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Framework.Microkernel.EventPublishing
{
    [Export(typeof(IEventPublisher))]
    [Export(typeof(IResolverProvider))]
    public class MicrokernelEventPublisher : MarshalByRefObject, IEventPublisher, IResolverProvider
    {
        [Import]
        public IMessageHubService MessageHubService { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public IPluginsManager PluginsManager { get; set; }
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public T Resolve<T>(Guid pluginId, string key = null) where T : class
        {
            // Any other requested type gets null, so the resolver moves on to the next provider.
            if (typeof(T) != typeof(IEventPublisher))
                return null;

            var pluginInstance = PluginsManager.GetPlugin(pluginId);
            var pluginContext = pluginInstance.Context;
            var descriptor = pluginInstance.Descriptor;

            return new PluginEventPublisher(MessageHubService, pluginContext, descriptor) as T;
        }

        public void PublishEvent(EventContent eventContent)
        {
            var zaldeVioMessage = new ZaldeVioEventMessage
            {
                InstanceName = SystemProperties.Get(DefaultSystemProperties.InstanceName),
                EventContent = eventContent
            };

            // The returned task is not awaited, so the call returns before publishing finishes.
            MessageHubService.PublishAsync(zaldeVioMessage);
        }
    }
}
