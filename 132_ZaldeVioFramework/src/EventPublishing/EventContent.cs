using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace ZaldeVio.Framework.EventPublishing
{
    /// <summary>
    /// Contains the contents of an event that get published over the mediator, and with the event in the dashboard event log.
    /// </summary>
    [Serializable]
    public sealed class EventContent
    {
        /// <summary>
        /// Kept as a List so AddTag can append; the setter copies into a new list.
        /// </summary>
        private List<string> _tags;

        /// <summary>
        /// Starts with no tags and empty custom data so both can be used without null checks.
        /// </summary>
        public EventContent()
        {
            _tags = new List<string>();
            CustomData = new ExpandoObject();
        }

        /// <summary>
        /// The core message of the event.
        /// <para/>
        /// Recommended 80 characters or less.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Other message content with longer format and line breaks, etc.
        /// </summary>
        public string Details { get; set; }

        /// <summary>
        /// A collection of tags that help consumers of events to search and categorize the event.
        /// </summary>
        public IEnumerable<string> Tags 
        {
            get { return _tags; }
            // Copies the given sequence; a null value throws.
            set { _tags = value.ToList(); }
        }

        public EventSeverity Severity { get; set; }

        /// <summary>
        /// Custom additional content for fields that follow a known format for particular classes of events.
        /// </summary>
        public dynamic CustomData { get; set; }

        /// <summary>
        /// Adds tag to the list of tags for the event.
        /// </summary>
        public EventContent AddTag(string tag)
        {
            _tags.Add(tag);
            return this;
        }

    }
}
