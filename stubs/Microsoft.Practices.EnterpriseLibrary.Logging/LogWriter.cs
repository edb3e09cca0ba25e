// Stand-in for Enterprise Library 5 Logging: LogWriter sends each entry to the trace listeners of its
// categories (the default category when the entry has none) whose level filter lets its severity pass.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
	public class LogWriter : IDisposable
	{
		private readonly object _sync = new object();
		private readonly IDictionary<string, List<KeyValuePair<TraceListener, SourceLevels>>> _categories;
		private readonly string _defaultCategory;

		public LogWriter(IDictionary<string, List<KeyValuePair<TraceListener, SourceLevels>>> categories, string defaultCategory)
		{
			_categories = categories;
			_defaultCategory = defaultCategory;
		}

		public void Write(LogEntry entry)
		{
			var categories = entry.Categories != null && entry.Categories.Count > 0
				? entry.Categories
				: (ICollection<string>)new[] { _defaultCategory };

			lock (_sync)
			{
				var written = new HashSet<TraceListener>();
				foreach (var category in categories)
				{
					List<KeyValuePair<TraceListener, SourceLevels>> listeners;
					if (category == null || !_categories.TryGetValue(category, out listeners))
					{
						continue;
					}

					foreach (var listener in listeners)
					{
						if (((int)listener.Value & (int)entry.Severity) != 0 && written.Add(listener.Key))
						{
							listener.Key.TraceData(null, category, entry.Severity, 0, entry);
							listener.Key.Flush();
						}
					}
				}
			}
		}

		public void Dispose()
		{
			lock (_sync)
			{
				foreach (var listener in _categories.Values.SelectMany(l => l).Select(l => l.Key).Distinct())
				{
					listener.Dispose();
				}

				_categories.Clear();
			}
		}
	}
}
