/*
 * Declares what a plugin exposes, namely configuration sections, log descriptors, performance
 * counter instances and a current locale, plus load, start, stop and unload hooks and a Configure
 * call taking sections.
 */
namespace ZaldeVio.Framework
{
    using System.Collections.Generic;
    using Configuration;
    using Logging;
    using PerfCounters;
    using PerfCounters.Internals;

    public interface IPlugin
    {
        string CurrentLocale { get; }

        IEnumerable<Section> ConfigurationSections { get; }

        IEnumerable<LogDescriptor> LogTable { get; }

        IEnumerable<PerfCounter> PerformanceCounterInstances { get; }

        void OnLoad();

        void OnStart();

        void OnStop();

        void OnUnload();

        void Configure(IEnumerable<Section> sections);
    }
}
