/*
 * Persisted entity recording one archived batch of documents: an encoded text payload, its
 * document count and timestamp range, and the source plugin, collection and database.
 */
namespace ZaldeVio.Framework.Persistence
{
    using System;

    using Raven.Imports.Newtonsoft.Json;

    [Entity]
    public class ArchiveDocument
    {
        public DateTime OldestDocTimestamp { get; set; }

        public DateTime NewestDocTimestamp { get; set; }

        public string Base64CompressedDocuments { get; set; }

        public int NumberOfDocuments { get; set; }

        public string PluginName { get; set; }

        public string CollectionName { get; set; }

        public string DatabaseName { get; set; }
    }
}
