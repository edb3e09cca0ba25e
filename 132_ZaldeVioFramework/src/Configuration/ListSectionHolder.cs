/*
 * Wraps a ListSection in a typed list of T section holders, where each T's InternalSection mirrors
 * one section of the list. A throwaway new T supplies the template section. When the ListSection
 * raises its internal change event, the holder re-syncs its typed Elements by index. It configures
 * the existing ones, creates a new T for each extra section, truncates the surplus and forwards
 * any context. The indexer, Count and enumeration read the explicit elements when any exist and
 * the defaults otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Framework.Configuration
{
    public abstract class ListSectionHolder
    {
        public event EventHandler<EventArgs> SectionChanged
        {
            add { InternalSection.SectionChanged += value; }
            remove { InternalSection.SectionChanged -= value; }
        }

        public abstract ListSection InternalSection { get; }
    }

    public class ListSectionHolder<T> : ListSectionHolder, IEnumerable<T> where T: ConfigurationSectionHolder, new()
    {
        private readonly ListSection _section;

        private IList<T> _elements = new List<T>();

        private IList<T> _defaultElements = new List<T>();

        public ListSectionHolder(string name, string description)
        {
            // The template comes from a new T, so T's field initializers define the shape of every
            // list element.
            var template = new T().InternalSection;
            _section = new ListSection(name, description, template);
            _section.SectionChangedInternal += InternalSectionChanged;
        }

        private void InternalSectionChanged(object sender, SectionChangedInternalEventArgs args)
        {
            // Matching is by position only, and _section.Elements falls back to the default
            // sections when the list holds no explicit elements.
            var min = Math.Min(Elements.Count, _section.Elements.Count);
            for (var i = 0; i < min; i++)
            {
                Elements[i].InternalSection.Configure(_section.Elements[i]);
                if (args.ConfigurationContext != null)
                    Elements[i].InternalSection.SetConfigurationContext(args.ConfigurationContext);
            }
            if (_section.Elements.Count > Elements.Count)
            {
                for (var i = min; i < _section.Elements.Count; i++)
                {
                    // Each extra section gets its own T; values are copied into that T's section
                    // by Configure rather than sharing the list's Section object.
                    var element = new T();
                    element.InternalSection.Configure(_section.Elements[i]);
                    if (args.ConfigurationContext != null)
                        element.InternalSection.SetConfigurationContext(args.ConfigurationContext);
                    Elements.Add(element);
                }
            }
            else if (_section.Elements.Count < Elements.Count)
                Elements = Elements.Take(_section.Elements.Count).ToList();
        }

        /// <summary>
        /// An empty explicit list falls back to defaults, e.g. 0 elements and 2 defaults gives
        /// Count 2.
        /// </summary>
        private IList<T> ElementsOrDefault => _elements.Count > 0 ? _elements : _defaultElements;

        public override ListSection InternalSection => _section;

        public IList<T> Elements
        {
            get { return _elements; }
            set { _elements = value; }
        }

        public IList<T> DefaultElements
        {
            get { return _defaultElements; }
            set
            {
                _defaultElements = value;
                // The list section's defaults become the very Section objects of the typed
                // defaults, so both stay in step.
                _section.DefaultElements = value.Select(a => a.InternalSection).ToList();
            }
        }

        /// <summary>
        /// Indexes whichever list ElementsOrDefault picks, so the same index can refer to a default
        /// before any elements exist.
        /// </summary>
        public T this[int index] => ElementsOrDefault[index];

        public int Count => ElementsOrDefault.Count;

        public IEnumerator<T> GetEnumerator()
        {
            return ElementsOrDefault.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
