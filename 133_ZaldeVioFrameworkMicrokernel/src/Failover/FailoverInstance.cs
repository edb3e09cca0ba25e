using System;

namespace ZaldeVio.Framework.Microkernel.Failover
{
    /// <summary>An instance that runs as failover of this one, by name.</summary>
    [Serializable]
    public class FailoverInstance
    {
        public string Name { get; set; }
    }
}
