/*
 * Builds the media alias table from ImageDB configuration sections in the store database and in
 * every POS database, then hands it to the media alias service at start-up. MergeImageDb selects
 * the sections, and MergeImageDbNodes flattens them into one map from (image driver, media code)
 * to physical name. OnStarting converts that map to MediaAlias keys before calling SetMediaAlias.
 */
namespace ZaldeVio.Plugin.Np6Integrator
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using ZaldeVio.Contracts.PosContracts.Np6Integrator;
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.InternalServices.MediaDb;

    [Export(typeof(INp6IntegratorExtension))]
    public class MediaAliasTableNp6IntegratorExtension : Np6IntegratorExtensionBase
    {
        [Import]
        internal IMediaAliasTable MediaAliasTableAccessor;

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            IEnumerable<KeyValuePair<Tuple<string, string>, string>> imageDbConfigs = MergeImageDb(instance.StoreDbXml, instance.PosDbXmls);

            // Each merged entry becomes a MediaAlias key built from driver and media code, with
            // the physical name as its value.
            var mediaAliasTable = imageDbConfigs.ToDictionary(c => new MediaAlias(c.Key.Item1, c.Key.Item2), c => c.Value);
            this.MediaAliasTableAccessor.SetMediaAlias(mediaAliasTable);
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
        }

        private static Dictionary<Tuple<string, string>, string> MergeImageDb(XElement storeDb, IDictionary<string, XElement> posDbs)
        {
            // look for ImageDB configs from store db
            IEnumerable<XElement> storeImageDbs =
                storeDb.XPathSelectElements(@"/Configurations/Configuration[@type='Store.wide']/Section[contains(@name,'ImageDB')]");

            // look for ImageDB configs from pos db
            IEnumerable<XElement> posImageDbs = posDbs.Values.SelectMany(c => c.XPathSelectElements(@"/Configuration[@imports='Store.wide']/Section[contains(@name,'ImageDB')]"));

            // Store sections come first, so a POS section that defines the same driver and media
            // code overwrites the store value.
            return MergeImageDbNodes(storeImageDbs.Concat(posImageDbs));
        }

        private static Dictionary<Tuple<string, string>, string> MergeImageDbNodes(IEnumerable<XElement> imageDbNodes)
        {
            var mediaDictionary = new Dictionary<Tuple<string, string>, string>();

            foreach (XElement config in imageDbNodes)
            {
                if (config == null)
                    continue;

                // Strips the ImageDB prefix to get the driver name, e.g. ImageDB_Foo gives Foo,
                // and a bare ImageDB gives an empty driver name.
                var imageDriver = config.GetAttribute("name").Replace("ImageDB_", string.Empty).Replace("ImageDB", string.Empty);

                foreach (var parameter in config.Descendants("Parameter"))
                {
                    var mediaCode = parameter.GetAttribute("name");
                    var physicalName = parameter.GetAttribute("value");

                    // Parameters with a blank name or value are skipped.
                    if (!string.IsNullOrWhiteSpace(mediaCode) && !string.IsNullOrWhiteSpace(physicalName))
                    {
                        mediaDictionary[Tuple.Create(imageDriver, mediaCode)] = physicalName;
                    }
                }
            }

            return mediaDictionary;
        }
    }
}
