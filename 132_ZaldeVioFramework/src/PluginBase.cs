/*
 * Base class for plugins. It uses reflection over the concrete plugin type to find the
 * configuration sections and performance counters held in its fields and properties, and it pushes
 * incoming configuration into them. Both lists are built lazily on first read, so derived classes
 * must have assigned their holders by then. Configure matches incoming sections to the plugin's
 * own sections by name. It gives each match a context that carries the imported color and media
 * services and the current locale. Changing CurrentLocale reruns Configure, and sections from the
 * optional resolver are appended each time ConfigurationSections is read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.PerfCounters;
using ZaldeVio.Framework.PerfCounters.Internals;
using ZaldeVio.Framework.Utils;

namespace ZaldeVio.Framework
{
	public abstract class PluginBase : MarshalByRefObject, IPlugin
	{
		private const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		/// <summary>
		/// The Lazy instances defer the reflection scan and the reads of holder values to first
		/// access. In the base constructor, derived constructor bodies have not run yet, so the
		/// holders may not be set.
		/// </summary>
		private readonly Lazy<IEnumerable<Section>> _lazyConfigurationSections;
		private readonly Lazy<IEnumerable<PerfCounter>> _lazyPerformanceCounters;
		private string                                  _currentLocale;

		/// <summary>
		/// AllowDefault lets composition succeed with no matching export and leaves these members
		/// null. That null then flows into the configuration context.
		/// </summary>
		[Import(AllowDefault = true)]
		private IColorDb _colorDb;

		[Import(AllowDefault = true)]
		private IMediaBroker _mediaBroker;

		[Import(AllowDefault = true)]
		internal IConfigurationResolver ConfigurationResolver { get; set; }

		protected PluginBase()
		{
			_lazyConfigurationSections = new Lazy<IEnumerable<Section>>(GetConfigurationSections);
			_lazyPerformanceCounters = new Lazy<IEnumerable<PerfCounter>>(GetPerformanceCounters);
		}

		public string CurrentLocale
		{
			get => _currentLocale;
			set
			{
				// The new value is stored before the comparison, so the reconfiguration below
				// already sees it. A locale that LocaleUtils.LocaleComparer considers equal skips
				// the work.
				var old = _currentLocale;
				_currentLocale = value;
				if (LocaleUtils.LocaleComparer.Equals(old, _currentLocale))
					return;
				// Reapplies the plugin's own sections so that each gets a fresh context with the
				// new locale.
				Configure(ConfigurationSections);
			}
		}

		/// <summary>
		/// Each read builds a new array: the cached reflected sections followed by whatever the
		/// resolver reports at that moment.
		/// </summary>
		public IEnumerable<Section> ConfigurationSections => _lazyConfigurationSections.Value.Concat(ResolvedSections).ToArray();

		public virtual IEnumerable<LogDescriptor> LogTable => Enumerable.Empty<LogDescriptor>();

		public IEnumerable<PerfCounter> PerformanceCounterInstances => _lazyPerformanceCounters.Value;

		private IEnumerable<Section> ResolvedSections =>
			ConfigurationResolver == null
				? Enumerable.Empty<Section>()
				: ConfigurationResolver.ResolvedConfigurationSections.Select(holder => holder.InternalSection);


		public virtual void OnLoad()
		{
			// We have nothing to do here. (providing empty method to make overriding
			// optional)
		}

		public virtual void OnStart()
		{
			// We have nothing to do here. (providing empty method to make overriding
			// optional)
		}

		public virtual void OnStop()
		{
			// We have nothing to do here. (providing empty method to make overriding
			// optional)
		}

		public virtual void OnUnload()
		{
			// We have nothing to do here. (providing empty method to make overriding
			// optional)
		}


		public void Configure(IEnumerable<Section> sections)
		{
			var context = new ConfigurationContext()
				{
					ColorDb = _colorDb,
					MediaBroker = _mediaBroker,
					PluginLocale = CurrentLocale
				};
			foreach (Section source in sections) {
				// The lookup uses exact, case-sensitive names and rereads ConfigurationSections on
				// every pass. Incoming sections with no matching name are ignored, and if names
				// repeat, only the first match is updated.
				Section target = ConfigurationSections.FirstOrDefault(s => s.Name == source.Name);
				if (target == null) continue;
				target.Configure(source);
				target.SetConfigurationContext(context);
			}
		}

		/// <summary>
		/// Returning null gives the object an infinite remoting lease, so cross-domain references
		/// to it do not lapse after the default lease time.
		/// </summary>
		public override object InitializeLifetimeService() => null;


		/// <summary>
		/// Excluding compiler-generated members means an auto-property is counted once, through the
		/// property and not through its backing field. Import targets are excluded as well.
		/// </summary>
		private static bool IsNotCompilerGeneratedNorImported(MemberInfo member) =>
			! member
				.GetCustomAttributes(typeof(CompilerGeneratedAttribute), true)
				.Any()
			&& ! member
					.GetCustomAttributes(typeof(ImportAttribute), true)
					.Any();

		private static bool IsConfigurationSectionHolder(FieldInfo member) =>
			typeof(ConfigurationSectionHolder).IsAssignableFrom(member.FieldType)
			&& IsNotCompilerGeneratedNorImported(member);

		private static bool IsConfigurationSectionHolder(PropertyInfo member) =>
			typeof(ConfigurationSectionHolder).IsAssignableFrom(member.PropertyType)
			&& IsNotCompilerGeneratedNorImported(member);

		/// <summary>
		/// A holder member left null throws here when the sections are first read.
		/// </summary>
		private Section ToSection(FieldInfo member) =>
			((ConfigurationSectionHolder)member.GetValue(this)).InternalSection;

		private Section ToSection(PropertyInfo member) =>
			((ConfigurationSectionHolder)member.GetValue(this, null)).InternalSection;

		private IEnumerable<Section> GetConfigurationSections()
		{
			Type type = GetType();
			IEnumerable<Section> fromFields = type
				.GetFields(Flags)
				.Where(IsConfigurationSectionHolder)
				.Select(ToSection);

			IEnumerable<Section> fromProperties = type
				.GetProperties(Flags)
				.Where(IsConfigurationSectionHolder)
				.Select(ToSection);

			return fromFields
				.Concat(fromProperties)
				.ToArray();
		}

		/// <summary>
		/// Every field or property whose type is a PerfCounterHolder is read, and each holder may
		/// supply several counters. The counters are flattened in field-then-property order, and a
		/// null holder throws on first access.
		/// </summary>
		private IEnumerable<PerfCounter> GetPerformanceCounters()
		{
			Type type = GetType();

			IEnumerable<PerfCounterHolder> fromFields = type.GetFields(Flags)
				.Where(x => typeof(PerfCounterHolder).IsAssignableFrom(x.FieldType))
				.Select(f => (PerfCounterHolder)f.GetValue(this));
			IEnumerable<PerfCounterHolder> fromProperties = type.GetProperties(Flags)
				.Where(x => typeof(PerfCounterHolder).IsAssignableFrom(x.PropertyType))
				.Select(f => (PerfCounterHolder)f.GetValue(this, null));

			return fromFields
				.Concat(fromProperties)
				.SelectMany(holder => holder.GetPerfCounters())
				.ToArray();
		}
	}
}
