/*
 * Holds a variable-length list of sections cloned from a template. The explicit elements in
 * InternalElements take precedence over the fallback DefaultElements. Configure aligns this list
 * with another one index by index: shared positions are configured pairwise, extra ones are
 * appended from the template and surplus ones are cut off. Configure and SetConfigurationContext
 * raise the internal event, which ListSectionHolder handles, before the public event, and only
 * when something changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Configuration
{
    [Serializable]
    public class ListSection
    {
        public ListSection(string name, string description, Section template)
        {
            if (name == null) throw new ArgumentNullException("name");
            if (description == null) throw new ArgumentNullException("description");
            Name = name;
            Description = description;
            Template = template;
            // Defaults start empty, not null, because SetConfigurationContext iterates them
            // without a check.
            DefaultElements = new List<Section>();
        }

        [field: NonSerialized]
        public event EventHandler<EventArgs> SectionChanged;

        [field: NonSerialized]
        internal event EventHandler<SectionChangedInternalEventArgs> SectionChangedInternal;

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Null means no explicit elements have been configured; Add and Configure create the list.
        /// </summary>
        public IList<Section> InternalElements { get; set; }

        [IgnoreDataMember]
        public IList<Section> Elements
        {
            // With no explicit list this returns a new copy of the defaults, so adding to or
            // removing from that copy does not reach the section unless it is assigned back.
            get { return InternalElements ?? DefaultElements.ToList(); }
            set { InternalElements = value; }
        }

        public IList<Section> DefaultElements { get; set; }

        public Section Template { get; set; }

        #region Configuration

        /// <summary>
        /// Adds a new element of the list.
        /// </summary>
        /// <returns>The new element.</returns>
        public Section Add()
        {
            // Each element is a clone of the template, so its parameters are independent of the
            // template and of other elements.
            var instance = Template.Clone();
            if (InternalElements == null) InternalElements = new List<Section>();
            InternalElements.Add(instance);
            return instance;
        }

        public bool Configure(ListSection listSection)
        {
            var configurationChanged = false;
            // Sizes count explicit elements only, so defaults count as zero: with 2 defaults and 3
            // incoming explicit elements, oldSize is 0 and 3 template clones are added.
            var oldSize = InternalElements == null ? 0 : InternalElements.Count;
            var newSize = listSection.InternalElements == null ? 0 : listSection.InternalElements.Count;
            var min = Math.Min(oldSize, newSize);
            for (var i = 0; i < min; i++)
                configurationChanged |= Elements[i].Configure(listSection.Elements[i]);
            if (newSize > oldSize)
            {
                for (var i = min; i < newSize; i++)
                    Add().Configure(listSection.Elements[i]);
                // Growing the list counts as a change even if the new elements equal the template.
                configurationChanged = true;
            }
            else if (newSize < oldSize)
            {
                // Shrinking keeps the leading elements, e.g. 5 down to 3 keeps indices 0 to 2, and
                // sets InternalElements through the Elements setter.
                Elements = Elements.Take(newSize).ToList();
                configurationChanged = true;
            }
            // The internal event comes first, so the holder's typed elements are already in sync
            // when public handlers run.
            if (configurationChanged && SectionChangedInternal != null)
                SectionChangedInternal(this, new SectionChangedInternalEventArgs());
            if (configurationChanged && SectionChanged != null)
                SectionChanged(this, new EventArgs());
            return configurationChanged;
        }

        #endregion

        #region Clone and string serialization

        public ListSection Clone()
        {
            // The template is shared with the clone, while the element lists are deep-copied.
            var sec = new ListSection(Name, Description, Template);
            if (InternalElements != null)
                sec.InternalElements = InternalElements.Select(a => a.Clone()).ToList();
            if (DefaultElements != null)
                sec.DefaultElements = DefaultElements.Select(a => a.Clone()).ToList();
            return sec;
        }

        internal bool SetConfigurationContext(ConfigurationContext configurationContext)
        {
            var configurationChanged = false;
            if (InternalElements != null)
                foreach (var element in InternalElements)
                    configurationChanged |= element.SetConfigurationContext(configurationContext);
            // Defaults also receive the context, so they are ready when Elements falls back to
            // them.
            foreach (var element in DefaultElements)
                configurationChanged |= element.SetConfigurationContext(configurationContext);
            if (configurationChanged && SectionChangedInternal != null)
                SectionChangedInternal(this, new SectionChangedInternalEventArgs { ConfigurationContext = configurationContext });
            if (configurationChanged && SectionChanged != null)
                SectionChanged(this, new EventArgs());
            return configurationChanged;
        }

        #endregion
    }
}
