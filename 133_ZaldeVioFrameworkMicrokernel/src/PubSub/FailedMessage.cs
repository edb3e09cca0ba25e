namespace ZaldeVio.Framework.Microkernel.PubSub
{
    /// <summary>
    /// A queued message whose delivery failed; it is kept under the FailedMessages prefix.
    /// </summary>
    public class FailedMessage : QueuedMessage
    {
    }
}
