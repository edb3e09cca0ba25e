/*
 * Persisted link from a configuration section to the file that supplied it, keyed by the
 * lower-cased section name alone.
 */
using System;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.Configurator
{
    [Entity]
    public class ImportedSection
    {
        [PersistenceKey]
        public string Id { get { return "ImportedSections/{0}".Fmt(SectionName.ToLowerInvariant()); } }

        [Indexed]
        public string SectionName { get; set; }

        [Indexed]
        public string FileName { get; set; }
    }
}
