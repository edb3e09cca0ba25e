/*
 * Persisted record of an imported configuration file and the MD5 checksum of its last imported
 * content, keyed by its path.
 */
using System;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.Configurator
{
    [Entity]
    public class ImportedFile
    {
        [PersistenceKey]
        public string Id
        {
            get
            {
                // Example: C:\Cfg\A.xml gives the key ImportedFiles/c:/cfg/a.xml.
                var path = FileName.Replace('\\', '/');
                return "ImportedFiles/{0}".Fmt(path.ToLowerInvariant());
            }
        }

        [Indexed]
        public string FileName { get; set; }

        public byte[] CheckSum { get; set; }
    }
}
