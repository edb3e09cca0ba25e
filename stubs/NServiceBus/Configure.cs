// Stand-in for NServiceBus 1.9/2.0 configuration (Configure.With() ... CreateBus()): only the members the Hydra parts call.
using System;
using System.Collections.Generic;
using System.Configuration;
using NServiceBus.Config;
using NServiceBus.ObjectBuilder;
using NServiceBus.Unicast.Subscriptions.Msmq;
using NServiceBus.Unicast.Transport.Msmq;

namespace NServiceBus
{
    public class Configure
    {
        private readonly Components components = new Components();

        public static Configure With()
        {
            return new Configure();
        }

        public IConfigureComponents Configurer
        {
            get { return components; }
        }

        /// <summary>The builder is the singleton table behind <see cref="Configurer"/>.</summary>
        public Configure SpringBuilder()
        {
            return this;
        }

        /// <summary>Subscriptions are kept as messages in a queue; the queue comes from the MsmqSubscriptionStorageConfig section when there is one.</summary>
        public Configure MsmqSubscriptionStorage()
        {
            MsmqSubscriptionStorage storage = components.ConfigureComponent<MsmqSubscriptionStorage>(ComponentCallModelEnum.Singleton);
            MsmqSubscriptionStorageConfig config = ConfigurationManager.GetSection("MsmqSubscriptionStorageConfig") as MsmqSubscriptionStorageConfig;
            if (config != null)
                storage.Queue = config.Queue;
            return this;
        }

        /// <summary>Messages are written as XML.</summary>
        public Configure XmlSerializer()
        {
            return this;
        }

        /// <summary>Queue names and worker settings come from the MsmqTransportConfig section when there is one.</summary>
        public Configure MsmqTransport()
        {
            MsmqTransport transport = components.ConfigureComponent<MsmqTransport>(ComponentCallModelEnum.Singleton);
            MsmqTransportConfig config = ConfigurationManager.GetSection("MsmqTransportConfig") as MsmqTransportConfig;
            if (config != null)
            {
                transport.InputQueue = config.InputQueue;
                transport.ErrorQueue = config.ErrorQueue;
                transport.NumberOfWorkerThreads = config.NumberOfWorkerThreads;
                transport.MaxRetries = config.MaxRetries;
            }
            return this;
        }

        public Configure IsTransactional(bool value)
        {
            components.ConfigureComponent<MsmqTransport>(ComponentCallModelEnum.Singleton).IsTransactional = value;
            return this;
        }

        public Configure PurgeOnStartup(bool value)
        {
            components.ConfigureComponent<MsmqTransport>(ComponentCallModelEnum.Singleton).PurgeOnStartup = value;
            return this;
        }

        public Configure UnicastBus()
        {
            return this;
        }

        public Configure ImpersonateSender(bool value)
        {
            return this;
        }

        public IStartableBus CreateBus()
        {
            return new Unicast.UnicastBus(
                components.ConfigureComponent<MsmqTransport>(ComponentCallModelEnum.Singleton),
                components.ConfigureComponent<MsmqSubscriptionStorage>(ComponentCallModelEnum.Singleton));
        }

        private class Components : IConfigureComponents
        {
            private readonly Dictionary<Type, object> singletons = new Dictionary<Type, object>();

            public T ConfigureComponent<T>(ComponentCallModelEnum callModel)
            {
                lock (singletons)
                {
                    object instance;
                    if (callModel == ComponentCallModelEnum.Singlecall)
                        return Activator.CreateInstance<T>();
                    if (!singletons.TryGetValue(typeof(T), out instance))
                    {
                        instance = Activator.CreateInstance<T>();
                        singletons.Add(typeof(T), instance);
                    }
                    return (T)instance;
                }
            }
        }
    }
}

namespace NServiceBus.ObjectBuilder
{
    public enum ComponentCallModelEnum
    {
        Singlecall,
        Singleton
    }

    public interface IConfigureComponents
    {
        /// <summary>Returns the component of type T; with Singleton the same object on every call, to be set through its properties.</summary>
        T ConfigureComponent<T>(ComponentCallModelEnum callModel);
    }
}

namespace NServiceBus.Config
{
    public class MsmqTransportConfig : ConfigurationSection
    {
        [ConfigurationProperty("InputQueue")]
        public string InputQueue
        {
            get { return (string)this["InputQueue"]; }
            set { this["InputQueue"] = value; }
        }

        [ConfigurationProperty("ErrorQueue")]
        public string ErrorQueue
        {
            get { return (string)this["ErrorQueue"]; }
            set { this["ErrorQueue"] = value; }
        }

        [ConfigurationProperty("NumberOfWorkerThreads", DefaultValue = 1)]
        public int NumberOfWorkerThreads
        {
            get { return (int)this["NumberOfWorkerThreads"]; }
            set { this["NumberOfWorkerThreads"] = value; }
        }

        [ConfigurationProperty("MaxRetries", DefaultValue = 5)]
        public int MaxRetries
        {
            get { return (int)this["MaxRetries"]; }
            set { this["MaxRetries"] = value; }
        }
    }

    public class MsmqSubscriptionStorageConfig : ConfigurationSection
    {
        [ConfigurationProperty("Queue")]
        public string Queue
        {
            get { return (string)this["Queue"]; }
            set { this["Queue"] = value; }
        }
    }
}
