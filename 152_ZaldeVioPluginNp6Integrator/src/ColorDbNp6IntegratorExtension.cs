/*
 * Builds the color table at start-up. It collects the ColorDB elements from the store XML and from
 * each POS XML, and flattens their ColorName entries into one name-to-value map. Each value is
 * converted to a Color and the result is handed to the imported IColorDb. Stopping does nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.ContentManagement;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.Np6Integrator
{
    [Export(typeof(INp6IntegratorExtension))]
    internal class ColorDbNp6IntegratorExtension : Np6IntegratorExtensionBase
    {
        [Import]
        internal IColorDb ColorDb;

        [Import]
        internal ILogger Log;

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            // Store colors are merged first and POS colors after, so a name defined in both ends
            // up with the POS value.
            var mergedColorDb = GetMergedColorDb(instance.StoreDbXml, instance.PosDbXmls);

            var parsedColorDb = ParseColors(mergedColorDb);

            ColorDb.ReplaceColorDb(parsedColorDb);
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
        }

        /// <summary>
        /// Later ColorDB elements overwrite earlier ones by name through the indexer, so the last
        /// definition wins: store red=#FF0000 followed by a POS red=#CC0000 leaves #CC0000. Entries
        /// whose name or value is empty or whitespace are skipped.
        /// </summary>
        private static Dictionary<string, string> MergeColorDbNodes(IEnumerable<XElement> colorDBs)
        {
            var colorDb = new Dictionary<string, string>();

            foreach (var db in colorDBs)
            {
                foreach (var color in db.Descendants(XName.Get("ColorName")))
                {
                    var colorName = color.Attribute(XName.Get("name")).Value;
                    var colorValue = color.Attribute(XName.Get("value")).Value;

                    if (!string.IsNullOrWhiteSpace(colorName) && !string.IsNullOrWhiteSpace(colorValue))
                    {
                        colorDb[colorName] = colorValue;
                    }
                }
            }

            return colorDb;
        }

        private static Dictionary<string, string> GetMergedColorDb(XElement storeDbXml, IDictionary<string, XElement> posDbXmls)
        {
            var storeColorDb = storeDbXml.Descendants(XName.Get("ColorDB"));
            // The order among POS databases follows the enumeration order of the dictionary's
            // values.
            var posColorDbs = posDbXmls.Values.SelectMany(c => c.Descendants(XName.Get("ColorDB")));

            return MergeColorDbNodes(storeColorDb.Concat(posColorDbs));
        }

        private Dictionary<string, Color> ParseColors(Dictionary<string, string> mergedColorDb)
        {
            var parsedColorDb = new Dictionary<string, Color>();

            foreach (var pair in mergedColorDb)
            {
                try
                {
                    // FromHtml accepts HTML-style values such as #FF0000 or a known color name. A
                    // value it cannot convert throws; that entry is logged at debug level and left
                    // out of the result, and start-up carries on.
                    var color = System.Drawing.ColorTranslator.FromHtml(pair.Value);
                    parsedColorDb[pair.Key] = color;
                }
                catch (Exception ex)
                {
                    Log.WriteDebug("Could not parse color with name {0} and with value {1} from Color DB.".Fmt(pair.Key, pair.Value), ex);
                }
            }

            return parsedColorDb;
        }
    }
}
