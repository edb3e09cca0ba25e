using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Hydra.Tests
{
    /// <summary>The bus's queue store as a subscriber sees it: one folder per queue, one XML file per message.</summary>
    static class Queues
    {
        public static string Folder(string queue)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "queues", queue);
        }

        /// <summary>Registers the queue as a subscriber of the message type and empties it.</summary>
        public static void Subscribe(string messageType, string queue)
        {
            string subscriptions = Folder("Hydra.NP6Publisher.Subscriptions");
            Directory.CreateDirectory(subscriptions);
            File.WriteAllText(Path.Combine(subscriptions, queue + "-" + messageType + ".xml"),
                new XElement("Subscription", new XElement("MessageType", messageType), new XElement("Subscriber", queue)).ToString());
            if (Directory.Exists(Folder(queue)))
                Directory.Delete(Folder(queue), true);
        }

        /// <summary>Takes the oldest <paramref name="count"/> messages, waiting up to 10 s for them.</summary>
        public static List<XElement> Take(string queue, int count)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            string[] files;
            do
            {
                Thread.Sleep(50);
                files = Directory.Exists(Folder(queue)) ? Directory.GetFiles(Folder(queue), "*.xml") : new string[0];
            } while (files.Length < count && DateTime.Now < end);
            Assert.Equal(count, files.Length);
            return files.OrderBy(f => f, StringComparer.Ordinal).Select(f =>
            {
                XElement message = XElement.Load(f);
                File.Delete(f);
                return message;
            }).ToList();
        }
    }
}
