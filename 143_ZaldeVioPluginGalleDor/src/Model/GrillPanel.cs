/*
 * Builds the grill's platens from configuration and routes protein operations to them by platen
 * key. The constructor must run in order: it reads a protein-type map from smart routing, builds
 * CookingMethods, creates the platens, then ranks them. Creating platens needs CookingMethods to
 * mark protein types as clamshell or not, and ranking needs the finished Platens. In non-clamshell
 * mode one platen with key 1 is built; otherwise there is one per platen config. The aggregate
 * properties look only at available platens, while the order and protein operations walk every
 * platen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.I18N;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.GalleDor.Config;
using ZaldeVio.Plugin.GalleDor.Extensions;
using ZaldeVio.Plugin.GalleDor.Persistence;

namespace ZaldeVio.Plugin.GalleDor.Model
{
    public class GrillPanel
    {
        private readonly ILogger _logger;
        private readonly II18N _i18N;
        private readonly IPersistenceService _persistenceService;

        /// <summary>
        /// Maps protein type to whether its cooking method is clamshell. It is seeded from smart
        /// routing or made empty and case-insensitive, then extended in CreatePlatens, and every
        /// platen's protein-type models are built from it.
        /// </summary>
        private readonly Dictionary<string, bool> _proteinTypeDictionary;
        public Dictionary<int, Platen> Platens { get; set; }
        public Dictionary<string, string> CookingMethods { get; set; }

        /// <summary>
        /// Only cells of platens whose IsAvailable is true are returned, so the cells of disabled
        /// platens drop out of every caller's view.
        /// </summary>
        public IEnumerable<GrillPanelCell> AllPlatenCells
        {
            get
            {
                return Platens.Values.Where(platen => platen.IsAvailable).SelectMany(a => a.Cells);
            }
        }

        private IEnumerable<KeyValuePair<string, Segment>> AllPlatenSegments
        {
            get
            {
                return Platens.Values.Where(platen => platen.IsAvailable).SelectMany(a => a.Segments);
            }
        }

        /// <summary>
        /// True when at least one available platen reports empty auto cells; with no available
        /// platens it is false.
        /// </summary>
        public bool HasEmptyAutoCells
        {
            get
            {
                return Platens.Values.Where(platen => platen.IsAvailable).Any(platen => platen.HasEmptyAutoCells);
            }
        }

        public bool HasValidSegments
        {
            get
            {
                return Platens.Values.Where(platen => platen.IsAvailable).Any(platen => platen.HasValidSegments);
            }
        }

        /// <summary>
        /// Sums the empty auto-cell counts of available platens only, so it is 0 when none are
        /// available.
        /// </summary>
        public int EmptyAutoCellsQuantity
        {
            get
            {
                return Platens.Values.Where(platen => platen.IsAvailable).Sum(platen => platen.EmptyAutoCellsQuantity);
            }
        }

        /// <summary>
        /// The step order matters: AppendAssignedProteinTypesToTypeDictionary reads CookingMethods
        /// while platens are created, and FillPlatenPriorities uses Platens.Count.
        /// </summary>
        public GrillPanel(IPersistenceService persistenceService, Config.Config config, II18N i18N, IEnumerable<PlatenConfig> platens, ILogger logger, IHttpMediaDb mediaDb, ISmartRouting smartRouting)
        {
            _persistenceService = persistenceService;
            _logger = logger;
            _i18N = i18N;
            _proteinTypeDictionary = smartRouting.GetProteinTypeAndMethodDictionary() ?? new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);
            Platens = new Dictionary<int, Platen>();
            GenerateCookingMethods(config.CookingMethods.Elements);
            CreatePlatens(platens, config, i18N, mediaDb);
            FillPlatenPriorities(config);
        }

        private void CreatePlatens(IEnumerable<PlatenConfig> platens, Config.Config config, II18N i18N, IHttpMediaDb mediaDb)
        {
            // This comparison is exact and case-sensitive, unlike the mode check below, which
            // upper-cases the value first.
            bool resetSequenceOnEmptyPanel = config.ProteinPlacementPosition.Value == "FIRST";
            bool segmentationEnabled = config.SegmentationEnabled.Value;

            // Outside clamshell mode the grid size and sequence come from the global config, and
            // segments come from the first platen config. With no platen configs there are no
            // segments. The single platen has key 1, an empty name, no protein assignment and is
            // enabled.
            if (config.ProteinOperationMode.Value.ToUpper() != "CLAMSHELL")
            {
                int gridCols = config.GrillCellCols.Value;
                int gridRows = config.GrillCellRows.Value;
                var grillCellSequenceString = config.GrillCellSequence.Value;
                var grillSequence = GetGrillCellSequence(grillCellSequenceString, gridCols, gridRows);
                var platenSegments = GenerateSegmentsPlatenData(platens.FirstOrDefault(), segmentationEnabled);
                var platen = new Platen(1, gridCols, gridRows, grillSequence, resetSequenceOnEmptyPanel, segmentationEnabled, String.Empty, false, true, new List<string>(), platenSegments, _persistenceService, _logger, _i18N, mediaDb, false);
                Platens.Add(1, platen);

                return;
            }

            var platenConfigs = platens as PlatenConfig[] ?? platens.ToArray();
            // Every platen's assignments are added before any models are built, so each platen's
            // model dictionary covers types assigned on any platen.
            platenConfigs.Each(a => AppendAssignedProteinTypesToTypeDictionary(a.ProteinAssignment));
            platenConfigs.Each(a =>
            {
                var platenKey = a.PlatenKey;
                var gridCols = a.PlatenColumns;
                var gridRows = a.PlatenRows;
                var grillCellSequenceString = a.PlatenCellSequence;
                var grillSequence = GetGrillCellSequence(grillCellSequenceString, gridCols, gridRows);
                var name = i18N.GetTranslation(a.PlatenName);
                var clamshellMode = a.IsClamshellCooking;
                var isEnabled = a.IsEnabled;
                var proteinAssignment = a.ProteinAssignment;
                var platenSegments = GenerateSegmentsPlatenData(a, segmentationEnabled);
                var platen = new Platen(platenKey, gridCols, gridRows, grillSequence, resetSequenceOnEmptyPanel, segmentationEnabled, name, clamshellMode, isEnabled, proteinAssignment, platenSegments, _persistenceService, _logger, _i18N, mediaDb, true)
                {
                    ProteinTypeModelDictionary = GenerateProteinTypeModels(a)
                };
                // A misconfigured platen is still added to Platens, after an attempt to disable
                // it.
                if (platen.Misconfigured)
                {
                    platen.TryDisablePlaten();
                }

                // Dictionary.Add throws on a duplicate PlatenKey, which aborts construction.
                Platens.Add(platenKey, platen);
            });
        }

        private void AppendAssignedProteinTypesToTypeDictionary(IEnumerable<string> assignedProteinTypes)
        {
            assignedProteinTypes.Each(a =>
            {
                // Blank types are skipped, and a type already known, for example from smart
                // routing, keeps its existing flag.
                if (string.IsNullOrWhiteSpace(a) || _proteinTypeDictionary.ContainsKey(a))
                {
                    return;
                }

                // The CookingMethods lookup ignores case, but the method value must equal
                // "CLAMSHELL" exactly.
                var hasClamshellMethod = !CookingMethods.IsNullOrEmpty() && CookingMethods.ContainsKey(a) && string.Equals(CookingMethods[a], "CLAMSHELL");
                _proteinTypeDictionary.Add(a, hasClamshellMethod);
            });
        }

        /// <summary>
        /// A model is Enabled when the type's clamshell flag matches the platen's mode. On a
        /// clamshell platen, type A (clamshell) is enabled and type B (not clamshell) is not.
        /// Assigned is set when the platen's ProteinAssignment lists the type, ignoring case.
        /// </summary>
        private Dictionary<string, ProteinTypeModel> GenerateProteinTypeModels(PlatenConfig platenConfig)
        {
            Dictionary<string, ProteinTypeModel> proteinTypeModels = new Dictionary<string, ProteinTypeModel>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var kvp in _proteinTypeDictionary)
            {
                var proteinTypeModel = new ProteinTypeModel()
                {
                    ProteinType = kvp.Key,
                    HasClamshellMethod = kvp.Value,
                    Enabled = platenConfig.IsClamshellCooking == kvp.Value
                };

                if (platenConfig.ProteinAssignment.Contains(proteinTypeModel.ProteinType, StringComparer.InvariantCultureIgnoreCase))
                {
                    proteinTypeModel.Assigned = true;
                }
                proteinTypeModels.Add(kvp.Key, proteinTypeModel);
            }

            // If the assigned protein types mix clamshell and non-clamshell methods, all should become clickable
            if (proteinTypeModels.Where(a => a.Value.Assigned).Select(a => a.Value.HasClamshellMethod).Distinct().Count() == 2)
            {
                proteinTypeModels.Each(a => a.Value.Enabled = true);
            }

            return proteinTypeModels;
        }

        private void FillPlatenPriorities(Config.Config config)
        {
            // A listed platen's priority is its position plus one. Others get Platens.Count plus
            // their key. With keys 1, 2, 3 and "3,1", key 3 gets 1, key 1 gets 2 and key 2 gets 5.
            var platenPriorityList = config.PlatenPriority.Value.IsNullOrEmpty() 
                ? new List<int>() 
                : config.PlatenPriority.Value.Split(',').ToInt();
            var platenCount = Platens.Count;
            Platens.Each(platen =>
            {
                var index = platenPriorityList.IndexOf(platen.Key);
                platen.Value.PlatenPriority = index == -1 ? platenCount + platen.Key : index + 1;
            });
        }

        /// <summary>
        /// Returns an empty dictionary when segmentation is off or there is no segment config. Each
        /// segment is built on its own, so a failing one, including a duplicate name rejected by
        /// Add, is logged at debug level and skipped while the rest continue.
        /// </summary>
        private Dictionary<string, Segment> GenerateSegmentsPlatenData(PlatenConfig platenData, bool segmentationEnabled)
        {
            var segments = new Dictionary<string, Segment>();

            if (!segmentationEnabled || platenData?.Segments == null)
            {
                return segments;
            }
            
            foreach (var segmentConfig in platenData.Segments)
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(segmentConfig.Name))
                    {
                        continue;
                    }

                    var segment = new Segment
                    {
                        Name = segmentConfig.Name
                    };
                    // Cells is a comma-separated list of cell numbers.
                    var cellArray = segmentConfig.Cells.Split(',').ToInt();
                    segment.SetCells(cellArray.ToArray());


                    segments.Add(segment.Name, segment);
                }
                catch (Exception e)
                {
                    _logger.WriteDebug($"An error has occurred when trying to configure the segment {segmentConfig}", e);
                }
            }

            return segments;
        }

        private void GenerateCookingMethods(IList<CookingMethodSection> elements)
        {
            // ToDictionary throws on protein types that differ only in case, which aborts the
            // constructor.
            CookingMethods = elements.ToDictionary(a => a.ProteinType.Value, a => a.CookingMethod.Value, StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Keeps only entries that parse to an integer in 1..cols*rows, in their given order,
        /// duplicates included. With 2x2, "4,x,0,2" gives [4, 2]. A blank string, or one with no
        /// valid entry, falls back to the auto sequence.
        /// </summary>
        private int[] GetGrillCellSequence(string grillSequence, int cols, int rows)
        {
            if (string.IsNullOrWhiteSpace(grillSequence))
            {
                return CreateAutoGrillCellSequence(cols, rows);
            }

            var totalCells = cols * rows;
            var grillSequenceArray = grillSequence
                .Split(new[] { ',' })
                .Where(v =>
                {
                    var parsed = int.TryParse(v.Trim(), out var cell);
                    return parsed && cell > 0 && cell <= totalCells;
                })
                .Select(v => Convert.ToInt32(v))
                .ToArray();

            return grillSequenceArray.Length > 0 ? grillSequenceArray : CreateAutoGrillCellSequence(cols, rows);
        }

        /// <summary>
        /// Numbers the cells in order, so 3 columns by 2 rows gives [1, 2, 3, 4, 5, 6].
        /// </summary>
        private int[] CreateAutoGrillCellSequence(int cols, int rows)
        {
            var totalCells = cols * rows;
            var grillArray = new int[totalCells];

            for (var c = 1; c <= totalCells; c++)
            {
                grillArray[c - 1] = c;
            }

            return grillArray;
        }

        /// <summary>
        /// Returns null for an unknown key, so the ?. calls below do nothing for such a key.
        /// </summary>
        public Platen GetPlaten(int platenKey)
        {
            if (!Platens.ContainsKey(platenKey))
            {
                return null;
            }

            return Platens[platenKey];
        }

        public void ServeProtein(string proteinKey, int platenKey)
        {
            GetPlaten(platenKey)?.ServeProtein(proteinKey);
        }

        internal void StartProtein(string proteinKey, int platenKey)
        {
            GetPlaten(platenKey)?.StartProtein(proteinKey);
        }

        internal void AlertDone(string proteinKey, Guid alertId, int platenKey)
        {
            GetPlaten(platenKey)?.AlertDone(proteinKey, alertId);
        }

        /// <summary>
        /// The platen is not known here, so every platen is asked to clear the order that owns this
        /// protein.
        /// </summary>
        internal void CancelProtein(string proteinKey)
        {
            Platens.Each(a => a.Value.ClearAllProteinsOfSameOrderKeyByProteinKey(proteinKey));
        }

        internal void StopProtein(string orderKey)
        {
            Platens.Each(a => a.Value.ClearAllProteinsOfAnOrder(orderKey));
        }

        internal void ResetProteins(string orderKey, int platenKey)
        {
            Platens.Each(a => a.Value.ClearAllProteinsOfAnOrder(orderKey));
        }

        internal void CancelProteinsByOrderKey(string orderKey)
        {
            Platens.Each(a => a.Value.CancelProteinsByOrderKey(orderKey));
        }

        /// <summary>
        /// Entries whose platen key is unknown are skipped. CellIndex indexes the platen's Cells
        /// directly.
        /// </summary>
        internal void LoadPersistedState(IEnumerable<PersistedGrillPanelCell> persistedGrillPanelCells)
        {
            persistedGrillPanelCells.Each(a =>
            {
                var platen = GetPlaten(a.PlatenKey);

                if (platen != null)
                    platen.Cells[a.CellIndex].Protein = a.Protein;
            });
        }

        /// <summary>
        /// True only when no platen holds the protein; with no platens, All returns true.
        /// </summary>
        public bool IsProteinNotPlacedOnGrill(string proteinKey)
        {
            return Platens.All(a => a.Value.IsProteinNotPlacedOnPlaten(proteinKey));
        }

        /// <summary>
        /// Returns -1 when the platen key is unknown.
        /// </summary>
        public int GetIndex(string proteinKey, int platenKey)
        {
            return GetPlaten(platenKey)?.GetIndex(proteinKey) ?? -1;
        }

        /// <summary>
        /// Segment keys are compared case-sensitively, and each available platen adds the cell
        /// count of its matching segment.
        /// </summary>
        public int GetNumberOfPlatenSegmentCellsWhichCanCookProtein(string segmentKey)
        {
            return AllPlatenSegments.Where(a => a.Key.Equals(segmentKey)).SelectMany(a => a.Value.Cells).Count();
        }

        public bool CanAnyPlatenSegmentCookProtein(string segmentKey)
        {
            return AllPlatenSegments.Any(a => a.Key.Equals(segmentKey));
        }

        /// <summary>
        /// The platen key arrives as a string; int.Parse throws on null or non-numeric text before
        /// any platen is looked up.
        /// </summary>
        public void AlertAcknowledge(string proteinKey, Guid alertId, string platenKey, bool acked)
        {
            GetPlaten(int.Parse(platenKey))?.AlertAcknowledge(proteinKey, alertId, acked);
        }
    }
}
