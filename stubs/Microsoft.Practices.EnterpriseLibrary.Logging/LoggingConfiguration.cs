// Stand-in for Enterprise Library 5 Logging: the fluent logging setup (ConfigureLogging, categories, custom
// listeners with attributes, formatter and level filter) and the section that builds the LogWriter.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
	public static class LoggingConfigurationSourceBuilderExtensions
	{
		public static LoggingConfiguration ConfigureLogging(this ConfigurationSourceBuilder builder)
		{
			var settings = new LoggingSettings();
			builder.AddSection(LoggingSettings.SectionName, settings);
			return new LoggingConfiguration(settings);
		}
	}

	public class FormatterBuilder
	{
		public FormatterBuilder TextFormatterNamed(string formatterName)
		{
			Name = formatterName;
			return this;
		}

		public FormatterBuilder UsingTemplate(string template)
		{
			Template = template;
			return this;
		}

		internal string Name { get; private set; }

		internal string Template { get; private set; }
	}

	/// <summary>One object answers each step of the fluent chain; it remembers the current category and listener.</summary>
	public class LoggingConfiguration
	{
		private readonly LoggingSettings _settings;
		private string _category;
		private LoggingSettings.ListenerSettings _listener;

		internal LoggingConfiguration(LoggingSettings settings)
		{
			_settings = settings;
		}

		public LoggingConfiguration WithOptions
		{
			get { return this; }
		}

		public LoggingConfiguration SendTo
		{
			get { return this; }
		}

		public LoggingConfiguration DoNotRevertImpersonation()
		{
			return this;
		}

		public LoggingConfiguration LogToCategoryNamed(string categoryName)
		{
			_category = categoryName;
			if (!_settings.Categories.ContainsKey(categoryName))
			{
				_settings.Categories[categoryName] = new List<LoggingSettings.ListenerSettings>();
			}

			return this;
		}

		public LoggingConfiguration SetAsDefaultCategory()
		{
			_settings.DefaultCategory = _category;
			return this;
		}

		public LoggingConfiguration Custom(string listenerName, Type customTraceListenerType, NameValueCollection attributes)
		{
			_listener = new LoggingSettings.ListenerSettings
			{
				Name = listenerName,
				Type = customTraceListenerType,
				Attributes = attributes ?? new NameValueCollection(),
				Filter = SourceLevels.All
			};
			_settings.Categories[_category].Add(_listener);
			return this;
		}

		public LoggingConfiguration Custom<TCustomListenerType>(string listenerName) where TCustomListenerType : CustomTraceListener
		{
			return Custom(listenerName, typeof(TCustomListenerType), null);
		}

		public LoggingConfiguration FormatWith(FormatterBuilder formatBuilder)
		{
			_listener.Template = formatBuilder.Template;
			return this;
		}

		public LoggingConfiguration Filter(SourceLevels sourceLevel)
		{
			_listener.Filter = sourceLevel;
			return this;
		}
	}

	public class LoggingSettings : IContainerSection
	{
		public const string SectionName = "loggingConfiguration";

		public LoggingSettings()
		{
			Categories = new Dictionary<string, List<ListenerSettings>>();
		}

		public string DefaultCategory { get; set; }

		public Dictionary<string, List<ListenerSettings>> Categories { get; private set; }

		public bool TryCreate(Type type, out object instance)
		{
			instance = null;
			if (type != typeof(LogWriter))
			{
				return false;
			}

			var built = new Dictionary<string, TraceListener>();
			var categories = new Dictionary<string, List<KeyValuePair<TraceListener, SourceLevels>>>();
			foreach (var category in Categories)
			{
				var listeners = new List<KeyValuePair<TraceListener, SourceLevels>>();
				foreach (var listenerSettings in category.Value)
				{
					TraceListener listener;
					if (!built.TryGetValue(listenerSettings.Name, out listener))
					{
						listener = listenerSettings.Create();
						built[listenerSettings.Name] = listener;
					}

					listeners.Add(new KeyValuePair<TraceListener, SourceLevels>(listener, listenerSettings.Filter));
				}

				categories[category.Key] = listeners;
			}

			instance = new LogWriter(categories, DefaultCategory);
			return true;
		}

		public class ListenerSettings
		{
			public string Name { get; set; }

			public Type Type { get; set; }

			public NameValueCollection Attributes { get; set; }

			public string Template { get; set; }

			public SourceLevels Filter { get; set; }

			internal TraceListener Create()
			{
				var listener = (TraceListener)Activator.CreateInstance(Type);
				listener.Name = Name;
				foreach (string key in Attributes)
				{
					listener.Attributes[key] = Attributes[key];
				}

				var custom = listener as CustomTraceListener;
				if (custom != null && Template != null)
				{
					custom.Formatter = new TextFormatter(Template);
				}

				return listener;
			}
		}
	}
}
