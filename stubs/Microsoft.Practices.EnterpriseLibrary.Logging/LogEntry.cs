// Stand-in for Enterprise Library 5 Logging: the log entry that LogWriter hands to its trace listeners.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
	[Serializable]
	public class LogEntry
	{
		public LogEntry()
		{
			Categories = new List<string>();
			TimeStamp = DateTime.UtcNow;
			ExtendedProperties = new Dictionary<string, object>();
			Severity = TraceEventType.Information;
			Win32ThreadId = string.Empty;
			Message = string.Empty;
		}

		public ICollection<string> Categories { get; set; }

		public string Message { get; set; }

		public DateTime TimeStamp { get; set; }

		public IDictionary<string, object> ExtendedProperties { get; set; }

		public string Win32ThreadId { get; set; }

		public TraceEventType Severity { get; set; }
	}
}
