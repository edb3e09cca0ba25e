/*
 * Hosts one plugin's service contract over WCF on a web HTTP endpoint that speaks JSON. The
 * abstract base is a MarshalByRefObject with an unlimited lease, so remoting callers reach one
 * long-lived instance by reference. The generic subclass reads the plugin from PluginStaticData,
 * wraps it in a host proxy, adds the composed endpoint behaviors and a throttling behavior, then
 * opens the host. Close can be called before opening or more than once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Framework.Common.Network;
using ZaldeVio.Framework.Common.Network.WebHttpJson;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Microkernel.Network.ServiceMgr;

namespace ZaldeVio.Framework.Microkernel.Services
{
    public abstract class PluginServiceHost : MarshalByRefObject
    {
        public abstract void OpenServiceHost(
            IServiceProxyFactory proxyFactory, 
            IEnumerable<IEndpointBehavior> endpointBehaviors, 
            Uri httpUri);

        public abstract void Close();
        
        public override object InitializeLifetimeService()
        {
            // Returning null gives the remoted object an infinite lease, so it isn't disconnected
            // while idle.
            return null;
        }
    }

    internal class PluginServiceHost<TServiceContract> : PluginServiceHost
    {
        private ServiceHost _host;

        public override void OpenServiceHost(IServiceProxyFactory proxyFactory, IEnumerable<IEndpointBehavior> endpointBehaviors, Uri httpUri) 
        {
            // The plugin instance and composition container are read from PluginStaticData, so
            // both must already be stored there before this runs.
            var plugin = PluginStaticData.Get<TServiceContract>(PluginStaticData.PluginInstance);
            var host = proxyFactory.GetServiceHostProxy(plugin);

            _host = new ServiceHost(host);
            var httpEndpoint = _host.AddServiceEndpoint(typeof(TServiceContract), Bindings.WebHttpBinding, httpUri);

            var restBehavior = new WebHttpJsonBehavior {HelpEnabled = true};
            var compositionContainer = PluginStaticData.Get<CompositionContainer>(PluginStaticData.PluginCompositionContainer);

            // The JSON behavior with its help page is appended after the caller's behaviors, and
            // the combined list is passed through Compose with the plugin's container.
            var behaviors = endpointBehaviors.Concat(new[] {restBehavior}).Compose(compositionContainer);

            behaviors.ForEach(httpEndpoint.Behaviors.Add);

            // Don't limit WCF in any way, the code is micro-threaded within its very own thread if wanted. Actually we aim to
            // get rid of the message pump as quick as possible so let's open the flood gate wide open (under Mono as wide
            // as its pool allows: MaxWaitingReceives)...
            _host.Description.Behaviors.Add(new ServiceThrottlingBehavior {
                MaxConcurrentSessions = ThreadPoolConfigurator.MaxWaitingReceives,
                MaxConcurrentCalls = int.MaxValue,
                MaxConcurrentInstances = int.MaxValue
            });

            _host.Open();
        }

        public override void Close()
        {
            if (_host != null) {
                _host.Close();
            }

            // Clearing the field turns any later Close into a no-op.
            _host = null;
        }
    }
}
