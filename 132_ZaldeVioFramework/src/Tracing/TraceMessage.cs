/*
 * Pub-sub message, published under the "TraceMessage" topic, carrying one trace entry. It holds
 * the text, the name and id of its source, a timestamp, and the source file and line that wrote
 * it. The Microkernel property carries one further string with the entry.
 */
using System;

using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Framework.Tracing
{
    public class TraceMessage : MessageBase
    {
        public const string DefaultTopic = "TraceMessage";

        public TraceMessage()
            : base(DefaultTopic)
        {
        }

        public string Microkernel
        {
            get;
            set;
        }

        public string SourceName
        {
            get;
            set;
        }

        public string SourceId
        {
            get;
            set;
        }

        public DateTime TimeStamp
        {
            get;
            set;
        }

        public string Content
        {
            get;
            set;
        }

        public string SourceFile
        {
            get;
            set;
        }

        public int SourceLineNumber
        {
            get;
            set;
        }
    }
}
