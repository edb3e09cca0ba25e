using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    /// <summary>
    /// Common part of the message hub subscriptions: the subscriber id, the json filter and the
    /// forwarding flag. A message that does not match the filter is not handed on, and the result
    /// is false; a matching one goes to <see cref="HandleMessageImplAsync"/>.
    /// </summary>
    public abstract class SubscriptionBase : ISubscription
    {
        protected SubscriptionBase(string subscriberId, JObject jsonFilter)
        {
            SubscriberId = subscriberId;
            JsonFilter = jsonFilter;
        }

        /// <summary>Gets the time a callback may take before a timeout is logged.</summary>
        protected virtual TimeSpan CallbackTimeout => TimeSpan.FromSeconds(30);

        public string SubscriberId { get; private set; }

        public virtual bool IsDurable => false;

        public JObject JsonFilter { get; private set; }

        public bool IsForwarding { get; set; }

        public Task<bool> HandleMessageAsync(JObject jsonMessage, string jsonStringMessage, bool fromRemote)
        {
            if (!JsonFilterMatcher.Matches(jsonMessage, JsonFilter))
            {
                return Utility.Tasks.False;
            }

            return HandleMessageImplAsync(jsonMessage, jsonStringMessage, fromRemote);
        }

        protected abstract Task<bool> HandleMessageImplAsync(JObject jsonMessage, string jsonStringMessage, bool fromRemote);

        public virtual void OnSubscriptionRegistered()
        {
        }

        /// <summary>
        /// Stops the consumer. A consumer that ends on the disposed queue instead of the completed
        /// one has stopped as well, so its error is not passed on.
        /// </summary>
        public virtual void Unsubscribe()
        {
            Utils.IgnoreErrors(CancelConsumerThreadIfAny);
        }

        public abstract void CancelConsumerThreadIfAny();

        public abstract void Dispose();
    }
}
