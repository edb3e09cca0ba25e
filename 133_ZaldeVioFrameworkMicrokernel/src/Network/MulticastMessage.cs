/*
 * Base for multicast messages that stamps each message with one sender id created per process, so
 * IsLoopback can spot this process's own messages; subclasses implement ProcessReceived.
 */
using System;
using System.Net;
using ZaldeVio.Lib.Common;

#pragma warning disable 1591

namespace ZaldeVio.Framework.Microkernel.Network
{
    internal abstract class MulticastMessage
    {
        public abstract void ProcessReceived(IPEndPoint from, MicrokernelService service);

        public Guid SenderId { get; set; }

        internal static readonly Guid MySenderId = Guid.NewGuid();

        protected MulticastMessage()
        {
            SenderId = MySenderId;
        }

        public bool IsLoopback()
        {
            return SenderId == MySenderId;
        }
    }
}
