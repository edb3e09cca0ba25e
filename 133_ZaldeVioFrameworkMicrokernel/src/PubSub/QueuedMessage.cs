/*
 * Serializable record of one message queued for a subscriber of a topic. Its storage key is
 * derived from the topic, the subscriber, the failed flag and the message id. CreateFailedCopy
 * turns it into a FailedMessage that carries the same data.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Framework.Microkernel.Utility;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    [DataContract]
    public class QueuedMessage
    {
        public const string QueuedMessagesPrefix = "QueuedMessages";

        public const string FailedMessagesPrefix = "FailedMessages";

        /// <summary>
        /// Key is computed rather than stored. For example, topic "orders", subscriber "s1" and not
        /// failed give "QueuedMessages/orders/s1/" followed by MessageId.
        /// </summary>
        [DataMember]
        public string Key { get { return "{0}{1}".Fmt(GetKeyPrefix(Topic, SubscriberId, Failed), MessageId); } }

        [DataMember]
        public Guid MessageId { get; set; }

        /// <summary>
        /// When a message is moved from a queue to failed, the message id
        /// is changed. This is to preserve the original message id in such cases.
        /// </summary>
        [DataMember]
        public Guid OriginalMessageId { get; set; }

        [DataMember]
        public string Topic { get; set; }

        [DataMember]
        public string SubscriberId { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public Boolean FromRemote { get; set; }

        [DataMember]
        public bool Failed { get; set; }

        [DataMember]
        public DateTime PublishedAt { get; set; }

        /// <summary>
        /// Every Key begins with this prefix for its topic, subscriber and flag; failed selects the
        /// failed prefix instead of the queued one.
        /// </summary>
        public static String GetKeyPrefix(string topic, string subscriberId, bool failed = false) 
        {
            var prefix = failed ? FailedMessagesPrefix : QueuedMessagesPrefix;
            return "{0}/{1}/{2}/".Fmt(prefix, topic, subscriberId);
        }

        /// <summary>
        /// Copies each settable field except Failed, which the initializer leaves unset.
        /// </summary>
        public FailedMessage CreateFailedCopy()
        {
            return new FailedMessage
            {
                MessageId = MessageId,
                OriginalMessageId = OriginalMessageId,
                Topic = Topic,
                SubscriberId = SubscriberId,
                Message = Message,
                FromRemote = FromRemote,
                PublishedAt = PublishedAt
            };
        }
    }
}
