/*
 * Builds clamshell configurations for each service from flat key/value configuration entries and
 * caches them in a shared concurrent dictionary keyed by service identifier.
 * ReadClamshellConfiguration first reads the grid-level settings, then groups the entries of the
 * form "clamshell.platen.N.name" into numbered platens. It then validates the result: it trims or
 * pads the platen list to rows × columns, classifies each platen's cooking method from its protein
 * assignment, filters segment cells, and re-enables platens when none are enabled, then stores it.
 * GenerateClamshellInLegacyMode instead stores a single-platen, non-clamshell configuration built
 * from explicit rows, columns and segments. GetClamshellConfig reads the cache, and each store for
 * an identifier replaces the earlier entry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Extension.Np6Integrator.Routing.Extensions;
using ZaldeVio.Extension.Np6Integrator.Routing.Model;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using PlatenConfig = ZaldeVio.Extension.Np6Integrator.Routing.Model.PlatenConfig;

namespace ZaldeVio.Extension.Np6Integrator.Routing.Helpers
{
    public static class ClamshellConfigReader
    {
        private const string ClamshellPrefix = "clamshell.";

        private const string PlatensPrefix = "platen.";

        /// <summary>
        /// The first group is greedy, so the split happens at the last '='. "left=1,2,3" gives name
        /// "left" and cells "1,2,3", while "a=b=c" gives "a=b" and "c".
        /// </summary>
        private static readonly Regex SegmentFormat = new Regex(@"(.*)=(.*)");

        /// <summary>
        /// Applied after the "clamshell.platen." tag has been removed, so "2.rows" yields platen
        /// key 2 and parameter name "rows". The name may contain only letters and must end the
        /// string.
        /// </summary>
        private static readonly Regex PlatenParameterFormat = new Regex(@"^([0-9]*)\.([a-zA-Z]*$)");

        /// <summary>
        /// Same greedy pattern as SegmentFormat, applied to entries such as "Burger=CLAMSHELL" to
        /// pair a protein with its cooking method.
        /// </summary>
        private static readonly Regex CookingMethodFormat = new Regex(@"(.*)=(.*)");

        /// <summary>
        /// Matches a comma-separated list of unsigned integers such as "3,1,2", with no spaces and
        /// no trailing comma.
        /// </summary>
        private static readonly Regex PlatenPriorityFormat = new Regex(@"^([0-9]+,)*[0-9]+$");

        /// <summary>
        /// Process-wide cache shared by both build paths and GetClamshellConfig. AddOrUpdate keeps
        /// only the newest configuration for each service identifier.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ClamshellConfig> ClamshellConfigs = new ConcurrentDictionary<string, ClamshellConfig>();

        /// <summary>
        /// The order of steps matters: platen validation needs MaxClamshellRows and
        /// MaxClamshellColumns from ReadClamshellData to know how many platens to keep or add, and
        /// the configuration is stored only after all adjustments.
        /// </summary>
        public static void ReadClamshellConfiguration(
            ILogger logger,
            IParameterExtensionClass parameterExtension,
            Dictionary<string, string> xmlConfigs,
            string serviceIdentifier,
            string clamshellCookingMethods, bool segmentationEnabled)
        {
            var clamshellConfig = new ClamshellConfig { IsClamShellMode = true };

            // Read/parse the clam-shell data.
            ReadClamshellData(clamshellConfig, xmlConfigs, serviceIdentifier, clamshellCookingMethods);

            // Read/parse the platens data.
            ReadPlatenConfiguration(clamshellConfig, xmlConfigs, segmentationEnabled);

            // validation
            PlatenValidation(logger, clamshellConfig);

            // Store it.
            StoreClamshell(clamshellConfig);
        }

        /// <summary>
        /// Produces the configuration used when clamshell mode is off: exactly one platen, with no
        /// cooking methods and no platen priority.
        /// </summary>
        public static void GenerateClamshellInLegacyMode(
            ILogger logger,
            string serviceIdentifier,
            string rows,
            string columns,
            string segments,
            bool segmentationEnabled, string cellSequence)
        {
            // A 1 × 1 clamshell grid means the grid holds exactly the single platen created below.
            var clamshellConfig = new ClamshellConfig { IsClamShellMode = false, PlatenPriority = string.Empty, CookingMethods = new KeyValuePair<string, string>[0], ServiceIdentifier = serviceIdentifier, MaxClamshellRows = 1, MaxClamshellColumns = 1 };

            IList<SegmentConfig> platenSegments;
            // With segmentation off, the platen gets an empty segment list, so segment validation
            // below has nothing to check.
            if (!segmentationEnabled)
            {
                // empty segments if segmentation off
                IList<SegmentConfig> list = new List<SegmentConfig>();
                platenSegments = list;
            }
            else
            {
                platenSegments = ReadSegments(segments);
            }

            // Convert.ToInt32 parses the raw rows and columns strings and throws FormatException
            // on non-numeric text. The platen gets key 1.
            clamshellConfig.Platens = new List<PlatenConfig>
            {
                DraviDexHelper.CreatePlaten(
                    1,
                    Convert.ToInt32(rows),
                    Convert.ToInt32(columns),
                    platenSegments,
                    true,
                    false,cellSequence)
            };

            // Cell numbers are checked against rows × columns. A 3 × 4 platen keeps only cells 1
            // to 12.
            clamshellConfig.Platens.ForEach(platen => ValidateSegmentCells(logger, platen.PlatenSegments, (platen.PlatenRows * platen.PlatenColumns)));

            // Overwrites any configuration previously stored for this service, including one built
            // by ReadClamshellConfiguration.
            ClamshellConfigs.AddOrUpdate(clamshellConfig.ServiceIdentifier, clamshellConfig, (key, oldValue) => clamshellConfig);
        }

        /// <summary>
        /// Splits on '|' and pairs each part's protein with its method.
        /// "Burger=CLAMSHELL|Chicken=TRADITIONAL" yields two pairs. Parts without '=' get an empty
        /// key and are filtered out afterwards. Duplicate keys, including two parts without '=',
        /// make ToDictionary throw ArgumentException.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> CookingMethodParser(string cookingMethods)
        {
#pragma warning disable IDE0037 // Use inferred member name
            return cookingMethods.Split('|').ToDictionary(
                    p => CookingMethodFormat.Matches(p).Count == 0 ? string.Empty : CookingMethodFormat.Matches(p)[0].Groups[1].Value,
                    p => CookingMethodFormat.Matches(p).Count == 0 ? string.Empty : CookingMethodFormat.Matches(p)[0].Groups[2].Value).Where(p => p.Key != string.Empty);
#pragma warning restore IDE0037 // Use inferred member name
        }

        /// <summary>
        /// Replaces the platen list with one PlatenConfig per platen number, in ascending order.
        /// Missing parameters fall back to defaults: enabled, 3 rows, 3 columns.
        /// </summary>
        private static void ReadPlatenConfiguration(
            ClamshellConfig clamshellConfig,
            Dictionary<string, string> xmlConfigs,
            bool segmentationEnabled)
        {
            clamshellConfig.Platens = new List<PlatenConfig>();

            foreach (var platenGroup in GetPlatenParameters(xmlConfigs))
            {
                var platen = new PlatenConfig();
                // Parameter names are looked up case-insensitively, so "Rows" and "rows" both
                // match. Gap-filling placeholder groups hold a single entry with an empty name, so
                // every lookup on them returns its default.
                var platenParameters = platenGroup.ToDictionary(parameter => parameter.ParameterName, parameter => parameter.ParameterValue, StringComparer.InvariantCultureIgnoreCase);
                platen.PlatenKey = platenGroup.Key;
                platen.IsEnabled = platenParameters.Get("IsEnabled", true);
                platen.PlatenName = platenParameters.Get<string>("name");
                platen.PlatenRows = platenParameters.Get("rows", 3);
                platen.PlatenColumns = platenParameters.Get("columns", 3);
                // The cell sequence is derived only after rows and columns are known, because
                // GetGrillCellSequence receives both. It is stored as a comma-joined string.
                var cellSequence = DraviDexHelper.GetGrillCellSequence(platenParameters.Get("cellSequence", DraviDexHelper.GalleDorCellSequenceDefaultValue), platen.PlatenColumns, platen.PlatenRows);
                platen.PlatenCellSequence = string.Join(",", cellSequence);
                platen.ProteinAssignment = platenParameters.Get<string>("proteinAssignment");

                if (!segmentationEnabled)
                {
                    // empty segments if segmentation off
                    IList<SegmentConfig> list = new List<SegmentConfig>();
                    platen.PlatenSegments = list;
                }
                else
                {
                    // A missing "segments" parameter gives null, which GetSegmentation turns into
                    // an empty list.
                    platen.PlatenSegments = ReadSegments(platenParameters.Get<string>("segments"));
                }


                clamshellConfig.Platens.Add(platen);
            }
        }

        /// <summary>
        /// Selects every key that contains the tag anywhere, removes the tag, and parses the rest
        /// as "number.name". A selected key whose remainder doesn't match the pattern leaves
        /// Matches empty, so [0] throws ArgumentOutOfRangeException.
        /// </summary>
        private static IEnumerable<IGrouping<int, PlatenParameter>> GetPlatenParameters(Dictionary<string, string> platenParameters)
        {
            var clamshellTag = @$"{ClamshellPrefix}{PlatensPrefix}";
            // Get all platens configuration data

#pragma warning disable IDE0037 // Use inferred member name
            List<PlatenParameter> allPlatenParameters = platenParameters.Where(x => x.Key.Contains(clamshellTag))
                .Select(p =>
                {
                    Match match = PlatenParameterFormat.Matches(p.Key.Replace(clamshellTag, string.Empty))[0];
                    return new PlatenParameter
                    {
                        Key = Convert.ToInt32(match.Groups[1].Value),
                        ParameterName = match.Groups[2].Value,
                        ParameterValue = p.Value,
                    };
                }).ToList();
#pragma warning restore IDE0037 // Use inferred member name

            // Check if any platen. key is empty
            List<int> keys = allPlatenParameters.GroupBy(p => p.Key).Select(p => p.Key).ToList();
            // Returns before the gap-filling step, because Max would throw on an empty key list.
            if (!keys.Any())
            {
                return allPlatenParameters.GroupBy(p => p.Key).OrderBy(p => p.Key);
            }

            // Add any missing platens
            Enumerable.Range(1, keys.Max()).Each(key =>
            {
                if (!keys.Contains(key))
                {
                    allPlatenParameters.Add(new PlatenParameter { Key = key, ParameterName = string.Empty, ParameterValue = string.Empty });
                }
            });

            // Sorting by key makes list position follow platen number, which RemoveUnneededPlatens
            // relies on when it keeps the first entries.
            return allPlatenParameters.GroupBy(p => p.Key).OrderBy(p => p.Key);
        }

        /// <summary>
        /// Segment names are lower-cased here. Cells stay as raw text until ValidateSegmentCells
        /// filters them.
        /// </summary>
        private static IList<SegmentConfig> ReadSegments(string segmentsValue)
        {
            var segments = new List<SegmentConfig>();

#pragma warning disable IDE0037 // Use inferred member name
            segments.AddRange(GetSegmentation(segmentsValue).Select(
                    segmentKeyValuePair => new SegmentConfig
                    {
                        Name = segmentKeyValuePair.Key.ToLowerInvariant(),
                        Cells = segmentKeyValuePair.Value
                    }));
#pragma warning restore IDE0037 // Use inferred member name

            return segments;
        }

        /// <summary>
        /// Iterates over a ToList copy so that removing segments from the original collection
        /// doesn't break the enumeration. Each surviving segment's Cells is rewritten to contain
        /// only in-range numbers.
        /// </summary>
        private static void ValidateSegmentCells(ILogger logger, ICollection<SegmentConfig> segments, int totalCells)
        {
            foreach (var segment in segments.ToList())
            {
                var segmentName = segment.Name;
                if (string.IsNullOrWhiteSpace(segmentName))
                {
                    segments.Remove(segment);
                }

                if (string.IsNullOrEmpty(segment.Cells))
                {
                    logger.WriteDebug($"The segment {segmentName} doesn't have cells", null);
                    segments.Remove(segment);
                }

                // Keeps only integers from 1 to totalCells. With 9 cells, " 3,0,12,x,5" becomes
                // "3,5", because 0 and 12 are out of range and x doesn't parse.
                var cells = segment.Cells.Split(',').Where(v => int.TryParse(v.Trim(), out var number) ? number > 0 && number <= totalCells : false).Select(int.Parse).ToList();
                if (!cells.Any())
                {
                    logger.WriteDebug($"The segment {segmentName} doesn't have valid cells", null);
                    segments.Remove(segment);
                }
                segment.Cells = string.Join(",", cells);
            }
        }

        /// <summary>
        /// Parses "Left=1,2,3|Right=4,5,6" into name/cells pairs. A null value gives no segments,
        /// and parts without '=' are dropped.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> GetSegmentation(string segmentationValue)
        {
            if (segmentationValue == null) { return new Dictionary<string, string>(); }

#pragma warning disable IDE0037 // Use inferred member name
            return segmentationValue.Split('|').ToDictionary(
                    p => SegmentFormat.Matches(p).Count == 0 ? string.Empty : SegmentFormat.Matches(p)[0].Groups[1].Value,
                    p => SegmentFormat.Matches(p).Count == 0 ? string.Empty : SegmentFormat.Matches(p)[0].Groups[2].Value).Where(p => p.Key != string.Empty);
#pragma warning restore IDE0037 // Use inferred member name
        }

        /// <summary>
        /// Reads the grid-level settings from keys such as "clamshell.rows" and
        /// "clamshell.platenPriority". Each missing value is replaced by a default from
        /// DraviDexHelper.
        /// </summary>
        private static void ReadClamshellData(
            ClamshellConfig clamshellConfig,
            Dictionary<string, string> xmlConfigs,
            string serviceIdentifier,
            string clamshellCookingMethods)
        {
            var clamshellRowsKey = @$"{ClamshellPrefix}{"rows"}";
            var clamshellColumnsKey = @$"{ClamshellPrefix}{"columns"}";
            var platenPriorityKey = @$"{ClamshellPrefix}{"platenPriority"}";
            var platenSelectionOrderKey = @$"{ClamshellPrefix}{"platenSelectionOrder"}";
            var maxNumberOfOrdersFailedToSkipKey = @$"{ClamshellPrefix}{"maxNumberOfOrdersToSkip"}";

            clamshellConfig.ServiceIdentifier = serviceIdentifier;

            // Rows and columns are read first because the default priority and the platen count
            // both depend on them.
            clamshellConfig.MaxClamshellRows = DraviDexHelper.ParseGrillMonitorRows(xmlConfigs.GetOrNull(clamshellRowsKey), true);

            clamshellConfig.MaxClamshellColumns = DraviDexHelper.ParseGrillMonitorColumns(xmlConfigs.GetOrNull(clamshellColumnsKey), true);

            clamshellConfig.CookingMethods = CookingMethodParser(clamshellCookingMethods);

            clamshellConfig.PlatenSelectionOrder = xmlConfigs.Get(platenSelectionOrderKey, DraviDexHelper.GalleDorPlatenSelectionOrderDefaultValue);

            clamshellConfig.MaxNumberOfOrdersToSkip = DraviDexHelper.ParseGrillMonitorSkipCount(xmlConfigs.GetOrNull(maxNumberOfOrdersFailedToSkipKey));

            // The default priority lists every grid position in order. A 2 × 3 grid gives
            // "1,2,3,4,5,6".
            var defaultPriority = string.Join(",", Enumerable.Range(1, (clamshellConfig.MaxClamshellRows * clamshellConfig.MaxClamshellColumns)));
            var platenPriorityValue = xmlConfigs.Get(platenPriorityKey, defaultPriority);
            // The grid size and the default are passed along with the configured value so that
            // GetPlatenPriorities can check the value against the number of positions.
            clamshellConfig.PlatenPriority = DraviDexHelper.GetPlatenPriorities(platenPriorityValue, (clamshellConfig.MaxClamshellColumns * clamshellConfig.MaxClamshellRows), defaultPriority);
        }

        /// <summary>
        /// A platen with no protein assignment counts as clamshell. Otherwise each distinct protein
        /// is mapped to its cooking method, and proteins with no listed method count as
        /// TRADITIONAL.
        /// </summary>
        private static PlatenType GetPlatenType(PlatenConfig platen, IEnumerable<KeyValuePair<string, string>> methods)
        {
            if (string.IsNullOrEmpty(platen.ProteinAssignment))
            {
                return PlatenType.Clamshell;
            }

            const string clamShellMethod = "CLAMSHELL";
            const string traditional = "TRADITIONAL";
            // Protein names and the resulting method names are compared case-sensitively.
            var assignedProteins = platen.ProteinAssignment.Split('|').Distinct().Select(
                    @_ =>
                    {
                        var method = methods.FirstOrDefault(x => x.Key == @_).Value;
                        return string.IsNullOrEmpty(method) ? traditional : method;
                    }).Distinct().ToArray();

            // One distinct method decides the type. "Burger|Chicken", with only Burger=CLAMSHELL
            // listed, yields CLAMSHELL and TRADITIONAL, and therefore Misconfigured.
            switch (assignedProteins.Length)
            {
                case 1:
                    // Any single method other than exactly "CLAMSHELL" is treated as traditional.
                    return assignedProteins[0] == clamShellMethod ? PlatenType.Clamshell : PlatenType.Traditional;
                default:
                    return PlatenType.Misconfigured;
            }
        }

        private static void SetPlatenCookingMethod(
            ILogger logger, ClamshellConfig clamshellConfig)
        {
            // Check Cooking Methods
            clamshellConfig.Platens.Each(
                platen => platen.PlatenType = GetPlatenType(platen, clamshellConfig.CookingMethods));

            // All platens are invalid
            if (clamshellConfig.Platens.All(
                platen => platen.PlatenType == PlatenType.Misconfigured))
            {
                // When every platen is misconfigured, all of them fall back to clamshell with
                // their assignments cleared, instead of all being disabled below.
                logger.WriteDebug($"All Platens were mis-configured, clearing all protein assignments on Monitor: {clamshellConfig.ServiceIdentifier}.");

                clamshellConfig.Platens.Each(
                    platen => platen.PlatenType = PlatenType.Clamshell);

                clamshellConfig.Platens.Each(
                    platen => platen.ProteinAssignment = string.Empty);
            }

            clamshellConfig.Platens.Each(platen =>
            {
                if (platen.PlatenType == PlatenType.Misconfigured)
                {
                    // Only platens with a mixed assignment are disabled. The others have
                    // IsClamshellCooking set to match their type.
                    logger.WriteDebug($"Platen is disabled because it was assigned with multiple types of protein with different cooking methods, node name:{clamshellConfig.ServiceIdentifier}, platen name:'{platen.PlatenName}'");
                    platen.IsEnabled = false;
                }
                else
                {
                    platen.IsClamshellCooking = platen.PlatenType == PlatenType.Clamshell;
                }
            });
        }

        // When no platens are online, all platens should be re-enabled 
        // so that the monitor will continue to send out platens.
        private static void CheckAvailabilityOfPlatens(
            ILogger logger,
            ClamshellConfig clamshellConfig)
        {
            // Nothing changes as long as at least one platen is enabled.
            if (clamshellConfig.Platens.Any(platen => platen.IsEnabled))
            {
                return;
            }

            logger.WriteDebug($"All platen was disabled on Monitor: {clamshellConfig.ServiceIdentifier}. Re-enabling disabled platens.");

            // If every platen is misconfigured, all are re-enabled. Otherwise only the correctly
            // configured ones are re-enabled, and misconfigured platens stay off.
            if (clamshellConfig.Platens.All(
                platen => platen.PlatenType == PlatenType.Misconfigured))
            {
                clamshellConfig.Platens.Each(
                    platen => platen.IsEnabled = true);
            }
            else
            {
                clamshellConfig.Platens.Where(
                           platen => platen.PlatenType != PlatenType.Misconfigured)
                           .Each(platen => platen.IsEnabled = true);
            }
        }

        /// <summary>
        /// Trimming and padding come first so that added platens are also classified and validated.
        /// The availability check runs last because the cooking-method step can disable platens.
        /// </summary>
        private static void PlatenValidation(
            ILogger logger,
            ClamshellConfig clamshellConfig)
        {
            // A 2 × 2 clamshell grid allows 4 platens.
            var maxPlatensNumber = clamshellConfig.MaxClamshellColumns * clamshellConfig.MaxClamshellRows;

            // Remove the extra platens.
            RemoveUnneededPlatens(clamshellConfig, maxPlatensNumber);

            // Add any missing platens.
            AddMissingPlatens(clamshellConfig, maxPlatensNumber);

            // Assign platen cooking method
            SetPlatenCookingMethod(logger, clamshellConfig);

            // validate segment cells
            clamshellConfig.Platens.ForEach(platen => ValidateSegmentCells(logger, platen.PlatenSegments, (platen.PlatenRows * platen.PlatenColumns)));

            // Check the availability of platens
            CheckAvailabilityOfPlatens(logger, clamshellConfig);
        }

        private static void RemoveUnneededPlatens(ClamshellConfig clamshellConfig, int maxPlatensNumber)
        {
            // Abort upon empty object
            if (clamshellConfig.Platens == null)
            {
                return;
            }

            // Remove the unneeded platens.
            if (clamshellConfig.Platens.Count > maxPlatensNumber)
            {
                // Because the list is sorted by platen number, Take keeps the lowest-numbered
                // platens.
                clamshellConfig.Platens = clamshellConfig.Platens.Take(maxPlatensNumber).ToList();
            }
        }

        private static void AddMissingPlatens(ClamshellConfig clamshellConfig, int maxPlatensNumber)
        {
            // Abort upon empty object or array fulfilled
            if (clamshellConfig.Platens == null || clamshellConfig.Platens.Count >= maxPlatensNumber)
            {
                return;
            }


            // New platens continue the numbering from Count + 1 and use a 3 × 3 grid with the
            // default cell sequence. With 2 platens and a maximum of 4, platens 3 and 4 are added.
            for (var i = clamshellConfig.Platens.Count + 1; i <= maxPlatensNumber; i++)
            {
                var newPlaten =
                    DraviDexHelper.CreatePlaten(
                        i,
                        3,
                        3,
                        null,
                        true,
                        false,DraviDexHelper.GalleDorCellSequenceDefaultValue);
                clamshellConfig.Platens.Add(newPlaten);
            }
        }

        private static void StoreClamshell(ClamshellConfig clamshellConfig)
        {
            // Replaces any earlier configuration stored under the same service identifier.
            ClamshellConfigs.AddOrUpdate(clamshellConfig.ServiceIdentifier, clamshellConfig, (key, oldValue) => clamshellConfig);
        }

        public static ClamshellConfig GetClamshellConfig(string key)
        {
            ClamshellConfigs.TryGetValue(key, out var clamshellConfig);

            // An unknown key returns a new, unstored configuration with an empty platen list, so
            // callers can enumerate platens without a null check.
            if (!ClamshellConfigs.TryGetValue(key, out clamshellConfig))
            {
                return new ClamshellConfig
                {
                    Platens = new List<PlatenConfig>()
                };
            }

            return clamshellConfig;
        }
    }
}
