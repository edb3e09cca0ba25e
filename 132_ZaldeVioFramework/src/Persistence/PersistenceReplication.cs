/*
 * Class attribute, at most once per class and inherited by subclasses, that fixes a replication
 * mode in a readonly field through its constructor.
 */
using System;

namespace ZaldeVio.Framework.Persistence
{
    [Serializable]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class PersistenceReplication : PluginMetaDataAttribute
    {
        public readonly PersistenceReplicationMode Mode;

        public PersistenceReplication(PersistenceReplicationMode mode)
        {
            Mode = mode;
        }
    }
}
