/*
 * Decides how each plugin instance is hosted: either through AppDomainWrapperFactory.Create, or in
 * another process through CreateOnAnotherProcess, keyed by the instance id, the descriptor's short
 * name or its signature. The PluginIsolationStrategy property is read on the first CreateNew call.
 * The chosen delegate is then cached, so later changes to that property have no effect. Rules are
 * chained with ??, so each rule returns null to hand the decision to the next one.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    [Export(typeof(IIsolationStrategyAwareAppDomainFactory))]
    public class IsolationStrategyAwareAppDomainFactory : IIsolationStrategyAwareAppDomainFactory
    {
        /// <summary>
        /// Building the delegate lazily lets MEF set the imported properties first. Property
        /// imports are assigned after the constructor runs, so SystemProperties is still null
        /// inside the constructor.
        /// </summary>
        private readonly Lazy<Func<PluginInstance, IAppDomainWrapper>> _lazyStrategyAwareFactory;

        /// <summary>
        /// Logger that is intended to be used by this type only.
        /// </summary>
        [Import]
        public ILogger Logger { get; set; } = EmptyLogger.Instance;

        /// <summary>
        /// Creates a new isolation strategy aware app domain factory.
        /// </summary>
        public IsolationStrategyAwareAppDomainFactory()
        {
            _lazyStrategyAwareFactory = new Lazy<Func<PluginInstance, IAppDomainWrapper>>(GetStrategyAwareFactory);
        }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public IAppDomainWrapperFactory AppDomainWrapperFactory { get; set; }

        private Func<PluginInstance, IAppDomainWrapper> StrategyAwareFactory => _lazyStrategyAwareFactory.Value;

        public IAppDomainWrapper CreateNew(PluginInstance instance)
        {
            // Every call goes through the one cached delegate; the first call also selects the
            // strategy.
            return StrategyAwareFactory(instance);
        }

        private IAppDomainWrapper CreateById(PluginInstance instance)
        {
            return AppDomainWrapperFactory.CreateOnAnotherProcess(instance.Id.ToString(), instance);
        }

        private IAppDomainWrapper CreateByName(PluginInstance instance)
        {
            return AppDomainWrapperFactory.CreateOnAnotherProcess(instance.Descriptor.ShortName, instance);
        }

        private IAppDomainWrapper CreateBySignature(PluginInstance instance)
        {
            return AppDomainWrapperFactory.CreateOnAnotherProcess(instance.Descriptor.Signature, instance);
        }

        private IAppDomainWrapper CreateByIsolationAttribute(PluginInstance instance)
        {
            // Null here means no decision, so the default chain goes on to the quarantine rule.
            if (!instance.Descriptor.HasMetaDataAttribute<RequiresProcessIsolationAttribute>())
            {
                return null;
            }
            return CreateByName(instance);
        }

        /// <summary>
        /// Quarantined instances get a process keyed by their own id, isolating each one alone. Under Mono
        /// the host process cannot start (its start event is named, and Mono's named events stay inside one
        /// process): there a quarantined instance stays in this process, still without a step timeout.
        /// </summary>
        private IAppDomainWrapper CreateByIsInQuarantine(PluginInstance instance)
        {
            if (!instance.IsInQuarantine || Type.GetType("Mono.Runtime") != null)
            {
                return null;
            }
            return CreateById(instance);
        }

        private Func<PluginInstance, IAppDomainWrapper> GetDefaultFactory()
        {
            // Debug mode hosts every instance through plain Create and ignores the isolation
            // attribute and quarantine.
            if (SystemProperties.Get<bool>(DefaultSystemProperties.Debug))
            {
                return AppDomainWrapperFactory.Create;
            }
            // Rules are tried in order: attribute (keyed by short name), then quarantine (keyed by
            // id), then signature. For example, a quarantined instance that also carries
            // RequiresProcessIsolation gets a process keyed by its short name, because the first
            // rule already returned a value.
            return instance => CreateByIsolationAttribute(instance) ?? CreateByIsInQuarantine(instance) ?? CreateBySignature(instance);
        }

        private Func<PluginInstance, IAppDomainWrapper> GetStrategyAwareFactory()
        {
            // Trimmed and then compared case-insensitively, so " byname " selects ByName; null or
            // blank falls to the default chain.
            string strategyName = SystemProperties.Get<string>(DefaultSystemProperties.PluginIsolationStrategy)?.Trim();
            if (string.IsNullOrWhiteSpace(strategyName))
            {
                return GetDefaultFactory();
            }
            if (string.Equals(strategyName, "ById", StringComparison.InvariantCultureIgnoreCase))
            {
                // ById needs no quarantine check, because it already keys every instance by its
                // own id.
                return CreateById;
            }
            if (string.Equals(strategyName, "None", StringComparison.InvariantCultureIgnoreCase))
            {
                // Even with "None", a quarantined instance still gets its own process, except
                // under Mono.
                return instance => CreateByIsInQuarantine(instance) ?? AppDomainWrapperFactory.Create(instance);
            }
            if (string.Equals(strategyName, "ByName", StringComparison.InvariantCultureIgnoreCase))
            {
                return instance => CreateByIsInQuarantine(instance) ?? CreateByName(instance);
            }
            if (string.Equals(strategyName, "BySignature", StringComparison.InvariantCultureIgnoreCase))
            {
                return instance => CreateByIsInQuarantine(instance) ?? CreateBySignature(instance);
            }
            // An unrecognized name is logged only at debug level and then behaves exactly like an
            // empty setting.
            Logger.WriteDebug($"\"{strategyName}\" is not a known plug-in isolation strategy. Default strategy will be used.");
            return GetDefaultFactory();
        }
    }
}
