/*
 * Builds a monitoring snapshot of a plugin instance from its context, descriptor and state. When
 * the instance has an app domain, the snapshot also includes memory and processor time read from
 * that domain.
 */
using System;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Microkernel.Plugins {

    public static class PluginInstanceExtensions {
        public static PluginMonitorInfo ToMonitorInfo(this PluginInstance pluginInstance) {
            var context = pluginInstance.Context;
            var descriptor = pluginInstance.Descriptor;
            var appDomain = pluginInstance.Domain;

            var monitorInfo = new PluginMonitorInfo {
                Id = pluginInstance.Id,
                Instance = context.Instance.Name,
                Node = context.Node != null ? context.Node.Name : null,
                ServiceLogicalName = context.ServiceLogicalName,
                Service = context.Service != null ? context.Service.Type : null,
                ShortName = descriptor.ShortName,
                Version = descriptor.Version,
                State = pluginInstance.State.ToString(),
                WebHostPath = pluginInstance.WebHostPath,
                IsInQuarantine = pluginInstance.IsInQuarantine,
                Alias = pluginInstance.Context.Alias
            };
            try {
                // Instances without a domain report 0 for both values.
                monitorInfo.Memory = appDomain != null ? appDomain.GetMonitoringSurvivedMemorySize() : 0;
                monitorInfo.Processor = appDomain != null ? appDomain.MonitoringTotalProcessorTime().TotalMilliseconds : 0;
            }
            catch (AppDomainUnloadedException) { }
            return monitorInfo;
        }
    }
}
