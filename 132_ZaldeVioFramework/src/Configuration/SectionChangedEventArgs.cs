/*
 * Event data for section changes: the public args name the section and its own changed parameters.
 * The internal args carry the context from ListSection.SetConfigurationContext, and it is null
 * when raised by Configure.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework.Configuration
{
    /// <summary>
    /// The arguments describing a section change.
    /// </summary>
    [Serializable]
    public class SectionChangedEventArgs : EventArgs
    {
        public Section Section { get; set; }

        public IEnumerable<Parameter> Parameters { get; set; }
    }

    internal class SectionChangedInternalEventArgs : EventArgs
    {
        public ConfigurationContext ConfigurationContext { get; set; }
    }
}
