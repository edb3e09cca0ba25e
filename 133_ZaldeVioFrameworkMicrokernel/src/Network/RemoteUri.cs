/*
 * Serializable record of a remote URI and its last contact time.
 */
using System;

#pragma warning disable 1591

namespace ZaldeVio.Framework.Microkernel.Network
{
    [Serializable]
    public class RemoteUri
    {
        public Uri Uri { get; set; }

        public DateTime LastContactUtc { get; set; }
    }
}
