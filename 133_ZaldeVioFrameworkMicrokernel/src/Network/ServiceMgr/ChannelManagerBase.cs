/*
 * Base for channel managers with helpers that cast a channel to ICommunicationObject; the cast
 * throws if T does not implement it. EnsureOpened opens the channel only while it is still in the
 * Created state. Close attempts a graceful close and aborts the channel if that fails.
 */
using System;
using System.ServiceModel;
using ZaldeVio.Lib.Common;
using JetBrains.Annotations;

#pragma warning disable 1591

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    public abstract class ChannelManagerBase<T> : IChannelManager<T>
    {
        #region IChannelManager members

        public abstract T CurrentChannel { get; }

        public abstract void Reset();

        #endregion IChannelManager members

        protected static T EnsureOpened([NotNull] T channel)
        {
            var communicationObject = (ICommunicationObject)channel;

            if (communicationObject.State != CommunicationState.Created)
                return channel;

            // The state is checked again under the lock because another thread may have opened the
            // channel in the meantime.
            lock (communicationObject)
                if (communicationObject.State == CommunicationState.Created)
                    communicationObject.Open();

            return channel;
        }

        protected static void Close([NotNull] T channel)
        {
            var communicationObject = (ICommunicationObject)channel;

            try
            {
                communicationObject.Close();
            }
            catch (Exception)
            {
                // Errors from Abort are ignored as well.
                Utils.IgnoreErrors(communicationObject.Abort);
            }
        }
    }
}
