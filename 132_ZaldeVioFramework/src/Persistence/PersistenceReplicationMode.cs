/*
 * One mode, AllNodes, value 0; ReplicateOnOnlineRemote has the same value.
 */
namespace ZaldeVio.Framework.Persistence
{
    using System;

    [Serializable]
    public enum PersistenceReplicationMode
    {
        AllNodes,

        ReplicateOnOnlineRemote = AllNodes
    }
}
