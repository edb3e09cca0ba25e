/*
 * Push-client contract: subscribe a string handler, unsubscribe or dispose to stop, and receive
 * failures and disconnections as events.
 */
using System;

namespace ZaldeVio.Sdk.Communicator.MessageHub
{
    public interface IMessageHubClient: IDisposable
    {
        event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;

        event EventHandler<ErrorOccurredEventArgs> Disconnected;

        void Subscribe(SubscriptionData subscriptionData, Action<string> handler);

        void Unsubscribe();
    }
}
