// Stand-in for the NServiceBus 1.9/2.0 MSMQ transport and MSMQ subscription storage. MSMQ cannot be had here:
// each queue is a folder under <application base>/queues and each message one XML file in it, named so that
// the files sort in the order they were sent. A reader takes a message by reading and deleting the oldest *.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace NServiceBus.Unicast.Transport.Msmq
{
    public class MsmqTransport
    {
        private static long sequence;

        public string InputQueue { get; set; }
        public string ErrorQueue { get; set; }
        public int NumberOfWorkerThreads { get; set; }
        public int MaxRetries { get; set; }
        public bool IsTransactional { get; set; }
        public bool PurgeOnStartup { get; set; }

        /// <summary>"queue" or "queue@machine" as the MSMQ path "machine\private$\queue".</summary>
        public static string GetFullPathWithoutPrefix(string value)
        {
            string[] parts = value.Split('@');
            string machine = parts.Length > 1 && parts[1].Length > 0 ? parts[1] : Environment.MachineName;
            return machine + "\\private$\\" + parts[0];
        }

        /// <summary>The folder that holds the messages of a queue ("queue" or "queue@machine").</summary>
        internal static string QueueFolder(string queue)
        {
            return Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "queues"), queue.Split('@')[0]);
        }

        internal void Start()
        {
            Directory.CreateDirectory(QueueFolder(ErrorQueue));
            string input = QueueFolder(InputQueue);
            Directory.CreateDirectory(input);
            if (PurgeOnStartup)
            {
                foreach (string file in Directory.GetFiles(input))
                    File.Delete(file);
            }
        }

        /// <summary>Writes the message to a temporary file and moves it into place, so a reader never sees half a message.</summary>
        internal static void Send(string queue, string body)
        {
            string folder = QueueFolder(queue);
            Directory.CreateDirectory(folder);
            string name = string.Format("{0:D19}-{1:D10}-{2:N}", DateTime.UtcNow.Ticks, Interlocked.Increment(ref sequence), Guid.NewGuid());
            string temporary = Path.Combine(folder, name + ".tmp");
            File.WriteAllText(temporary, body);
            File.Move(temporary, Path.Combine(folder, name + ".xml"));
        }
    }
}

namespace NServiceBus.Unicast.Subscriptions.Msmq
{
    using NServiceBus.Unicast.Transport.Msmq;

    /// <summary>
    /// Each subscription is one message in the subscription queue:
    /// &lt;Subscription&gt;&lt;MessageType&gt;full type name&lt;/MessageType&gt;&lt;Subscriber&gt;queue&lt;/Subscriber&gt;&lt;/Subscription&gt;
    /// </summary>
    public class MsmqSubscriptionStorage
    {
        public string Queue { get; set; }

        internal void Init()
        {
            Directory.CreateDirectory(MsmqTransport.QueueFolder(Queue));
        }

        internal IList<string> GetSubscribersForMessage(IEnumerable<string> messageTypes)
        {
            List<string> subscribers = new List<string>();
            foreach (string file in Directory.GetFiles(MsmqTransport.QueueFolder(Queue), "*.xml").OrderBy(f => f, StringComparer.Ordinal))
            {
                XElement subscription = XElement.Load(file);
                string subscriber = (string)subscription.Element("Subscriber");
                if (messageTypes.Contains((string)subscription.Element("MessageType")) && !subscribers.Contains(subscriber))
                    subscribers.Add(subscriber);
            }
            return subscribers;
        }
    }
}
