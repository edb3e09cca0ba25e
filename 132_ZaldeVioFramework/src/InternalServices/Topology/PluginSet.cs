/*
 * Describes one include or exclude selection of plugins by id list, service type and tags, parsed
 * from and written to a PluginSet element. Ids keep their listed order and duplicates, while tags
 * are normalised into a set, so HasTag matches case-insensitively and ignores surrounding spaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;

namespace ZaldeVio.Framework.InternalServices.Topology
{
    [Serializable]
    public class PluginSet
    {
        public static readonly XName PluginSetTag = "PluginSet";
        public static readonly XName ExcludeAttribute = "exclude";
        public static readonly XName IdsAttribute = "ids";
        public static readonly XName ServiceTypeAttribute = "serviceType";
        public static readonly XName TagsAttribute = "tags";
        private readonly bool _exclude;
        private readonly IList<string> _ids;
        private readonly string _serviceType;
        private readonly ISet<string> _tags;

        public PluginSet(bool exclude = false, string ids = null, string serviceType = null, string tags = null)
        {
            _exclude = exclude;
            // Ids are trimmed and empty entries dropped, but case and repeats are kept: " a, b
            // ,,a" gives [a, b, a].
            _ids = (ids ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
            _serviceType = serviceType;
            // Uses the same tag normalisation as Peripheral: trimmed, upper-invariant and
            // deduplicated.
            _tags = new HashSet<string>((tags ?? string.Empty).Split(',').Select(s => s.Trim().ToUpperInvariant()).Where(s => s.Length > 0));
        }

        public bool Exclude
        {
            get { return _exclude; }
        }

        public ICollection<string> Ids
        {
            get { return _ids; }
        }

        public string ServiceType
        {
            get { return _serviceType; }
        }

        public ISet<string> Tags
        {
            get { return _tags; }
        }

        public bool HasTag([NotNull] string tag)
        {
            if (tag == null)
                throw new ArgumentNullException("tag");
            return _tags.Contains(tag.Trim().ToUpperInvariant());
        }

        public static PluginSet FromXml(XElement element)
        {
            // A missing exclude attribute means an inclusion set.
            bool exclude = element.GetAttribute(ExcludeAttribute, false);
            string ids = element.GetAttribute(IdsAttribute, null);
            string serviceType = element.GetAttribute(ServiceTypeAttribute, null);
            string tags = element.GetAttribute(TagsAttribute, null);

            return new PluginSet(exclude, ids, serviceType, tags);
        }

        public XElement ToXml()
        {
            // Exclude is written as "true" only when set; otherwise null is passed for it. Ids and
            // tags are rejoined with commas and no spaces.
            return new XElement(PluginSetTag, ExcludeAttribute.ToAttribute(_exclude ? "true" : null), IdsAttribute.ToAttribute(string.Join(",", _ids)), ServiceTypeAttribute.ToAttribute(_serviceType), TagsAttribute.ToAttribute(string.Join(",", _tags)));
        }
    }
}
