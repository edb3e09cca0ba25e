/*
 * Stores media by name and resolves it to a MediaInfo through the broker and locale delivered by
 * SetConfigurationContext. Before a context arrives, it builds a MediaInfo from just the name and
 * locale.
 */
using System;
using ZaldeVio.Framework.InternalServices.MediaDb;

namespace ZaldeVio.Framework.Configuration
{
    /// <summary>
    /// A parameter that can be represented as a 
    /// <see cref="ZaldeVio.Framework.InternalServices.MediaDb.MediaInfo"/> value.
    /// </summary>
    [Serializable]
    public class MediaParameter : Parameter<MediaInfo>
    {
        private IMediaBroker _mediaBroker;

        private string _locale;

        public MediaParameter(string name, string description) : base(name, description) { }

        protected override MediaInfo StringToValue(string s)
        {
            if (_mediaBroker != null) return _mediaBroker.GetMediaInfo(s, _locale);
            return new MediaInfo(s, _locale, null, null);
        }

        /// <summary>
        /// Only the name is stored, and the rest of MediaInfo is rebuilt on each parse.
        /// </summary>
        protected override string ValueToString(MediaInfo v) { return v.MediaName; }

        internal override bool SetConfigurationContext(ConfigurationContext configurationContext)
        {
            _mediaBroker = configurationContext.MediaBroker;
            _locale = configurationContext.PluginLocale;
            // It always reports a change, so every Section.SetConfigurationContext lists this
            // parameter and raises SectionChanged.
            return true;
        }
    }
}
