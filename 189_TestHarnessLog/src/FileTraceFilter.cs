/*
 * Passes a trace event only when its type has the same name as the configured level, so one level
 * is logged on its own.
 */
using System.Diagnostics;

namespace TestHarness.Log
{
    public class FileTraceFilter : EventTypeFilter
    {
        public FileTraceFilter(SourceLevels source)
            : base(source)
        { }

        public override bool ShouldTrace(TraceEventCache cache, string source, TraceEventType eventType, int id, string formatOrMessage, object[] args, object data1, object[] data)
        {
            // Names are compared as text: a filter built with SourceLevels.Error passes
            // TraceEventType.Error but not Critical.
            return EventType.ToString() == eventType.ToString();
        }
    }
}
