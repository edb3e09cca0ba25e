/*
 * A disposable subscription with subscriber id, durability flag, JSON filter and a settable
 * forwarding flag. HandleMessageAsync gets the message parsed and raw, plus its remote flag.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    public interface ISubscription : IDisposable
    {
        string SubscriberId { get; }
        bool IsDurable { get; }
        JObject JsonFilter { get; }
        bool IsForwarding { get; set; }

        Task<bool> HandleMessageAsync(JObject jsonMessage, string jsonStringMessage, bool fromRemote);
        void OnSubscriptionRegistered();
        void Unsubscribe();
        void CancelConsumerThreadIfAny();
    }
}
