// Stand-in for Enterprise Library 5 Common configuration: a builder of named sections, a dictionary
// configuration source, the ConfigurationElementType attribute and a container that builds the objects
// that the sections describe (each section that implements IContainerSection builds its own types).
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
	public interface IConfigurationSource : IDisposable
	{
		object GetSection(string sectionName);
		void Add(string sectionName, object section);
		IEnumerable<object> Sections { get; }
	}

	/// <summary>A section that can build instances of some types from its settings.</summary>
	public interface IContainerSection
	{
		bool TryCreate(Type type, out object instance);
	}

	public class DictionaryConfigurationSource : IConfigurationSource
	{
		private readonly Dictionary<string, object> _sections = new Dictionary<string, object>();

		public object GetSection(string sectionName)
		{
			object section;
			return _sections.TryGetValue(sectionName, out section) ? section : null;
		}

		public void Add(string sectionName, object section)
		{
			_sections[sectionName] = section;
		}

		public IEnumerable<object> Sections
		{
			get { return _sections.Values; }
		}

		public void Dispose()
		{
		}
	}

	public class ConfigurationSourceBuilder
	{
		private readonly Dictionary<string, object> _sections = new Dictionary<string, object>();

		public void AddSection(string sectionName, object section)
		{
			_sections[sectionName] = section;
		}

		public object GetSection(string sectionName)
		{
			object section;
			return _sections.TryGetValue(sectionName, out section) ? section : null;
		}

		public void UpdateConfigurationWithReplace(IConfigurationSource source)
		{
			foreach (var pair in _sections)
			{
				source.Add(pair.Key, pair.Value);
			}
		}
	}

	public class InstrumentationSettings
	{
		public string ApplicationInstanceName { get; set; }
		public bool LoggingEnabled { get; set; }
	}

	public class InstrumentationConfiguration
	{
		private readonly InstrumentationSettings _settings;

		internal InstrumentationConfiguration(InstrumentationSettings settings)
		{
			_settings = settings;
		}

		public InstrumentationConfiguration ForApplicationInstance(string applicationInstanceName)
		{
			_settings.ApplicationInstanceName = applicationInstanceName;
			return this;
		}

		public InstrumentationConfiguration EnableLogging()
		{
			_settings.LoggingEnabled = true;
			return this;
		}
	}

	public static class InstrumentationConfigurationSourceBuilderExtensions
	{
		public static InstrumentationConfiguration ConfigureInstrumentation(this ConfigurationSourceBuilder builder)
		{
			var settings = new InstrumentationSettings();
			builder.AddSection("instrumentationConfiguration", settings);
			return new InstrumentationConfiguration(settings);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ConfigurationElementTypeAttribute : Attribute
	{
		public ConfigurationElementTypeAttribute(Type configurationType)
		{
			ConfigurationType = configurationType;
		}

		public Type ConfigurationType { get; private set; }
	}

	public interface IServiceLocator
	{
		T GetInstance<T>();
	}

	public static class EnterpriseLibraryContainer
	{
		public static IServiceLocator CreateDefaultContainer(IConfigurationSource configurationSource)
		{
			return new SectionContainer(configurationSource);
		}

		private class SectionContainer : IServiceLocator
		{
			private readonly List<object> _sections;

			public SectionContainer(IConfigurationSource source)
			{
				_sections = new List<object>(source.Sections);
			}

			public T GetInstance<T>()
			{
				foreach (var section in _sections)
				{
					var containerSection = section as IContainerSection;
					object instance;
					if (containerSection != null && containerSection.TryCreate(typeof(T), out instance))
					{
						return (T)instance;
					}
				}

				throw new InvalidOperationException("No configuration section builds " + typeof(T).FullName);
			}
		}
	}
}
