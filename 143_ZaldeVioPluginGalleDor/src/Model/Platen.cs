/*
 * Models one grill panel as a grid of Cols x Rows cells, each holding at most one Protein,
 * together with the panel's state (Available, Updating, Bypassed, Unavailable, Error) and its set
 * of assigned protein types. Assignment changes go through TryChangeProteinAssignment. It either
 * applies them at once through DoChangeProteinAssignment or parks them in PendingProteinAssignment
 * with the panel marked Updating. Automatic placement runs TryFillNextCellAutomatically, then
 * FindNextFreeCell, then FindNextCell, which picks a cell round-robin, and TryFillCell then stores
 * the protein with its adjustment and translated alerts. Sequences and segments use 1-based cell
 * numbers, while Cells and the persistence calls use 0-based indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.I18N;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.GalleDor.Extensions;
using ZaldeVio.Plugin.GalleDor.Persistence;

namespace ZaldeVio.Plugin.GalleDor.Model
{
	/// <summary>
	/// Keeps two kinds of round-robin cursor: _generalLastCellIndexUsed for the general sequence
	/// and LastUsedCellIndex on each Segment. Both are positions in a filtered sequence array, not
	/// cell numbers.
	/// </summary>
	public class Platen
	{
		private readonly ILogger _logger;
		private readonly II18N _i18N;
		private readonly IHttpMediaDb _mediaDb;
		/// <summary>
		/// Used by the constructor when the given column or row count is zero or negative.
		/// </summary>
		private const int DefaultColumnNumber = 3;
		private const int DefaultRowNumber = 3;
		/// <summary>
		/// A value of -1 means no cell has been used yet, so FindNextCell starts at position 0 of
		/// the sequence.
		/// </summary>
		private int _generalLastCellIndexUsed = -1;

		/// <summary>
		/// Filled through AddConfig and emptied through ClearConfigs. Every lookup takes the first
		/// entry whose ProductCode matches.
		/// </summary>
		private readonly List<ProteinCookingTimeConfiguration> _proteinCookingTimeConfigurationList = new List<ProteinCookingTimeConfiguration>();

		/// <summary>
		/// Set from resetSequenceOnEmptyPanel. When true, every FindNextCell call resets all
		/// cursors, so placement always takes the first free cell in sequence order instead of
		/// continuing round-robin.
		/// </summary>
		private readonly bool _proteinPlacementModeIsFirst;
		/// <summary>
		/// The configured segmentation flag. SegmentationEnabled is derived from it and is forced
		/// off while the panel is in clamshell mode.
		/// </summary>
		private readonly bool _segmentationWasEnabled;

		/// <summary>
		///     The Cells which have been configured in the auto placement priority group for the platen.
		/// </summary>
		public readonly int[] GeneralCellSequence;

		private readonly IPersistenceService _persistenceService;

		/// <summary>
		/// Keys compare case-insensitively. IsCompatibleWithAssignment and
		/// IsProteinAssignmentConflicting index it directly, so every assigned type must be a key
		/// here.
		/// </summary>
		public Dictionary<string, ProteinTypeModel> ProteinTypeModelDictionary = new Dictionary<string, ProteinTypeModel>(StringComparer.InvariantCultureIgnoreCase);

		/// <summary>
		/// The constructor moves the state out of Unavailable through TryEnablePlaten or
		/// TryDisablePlaten.
		/// </summary>
		public PlatenState PlatenState { get; private set; } = PlatenState.Unavailable;

		/// <summary>
		/// Applies the assignment only when it is non-null and differs from the current one. It
		/// skips the deferral checks of TryChangeProteinAssignment.
		/// </summary>
		public bool ApplyPersistedAssignment(PersistedPlaten persistedPlaten)
		{
			if (persistedPlaten.ProteinAssignment != null && !ProteinAssignment.IsSame(persistedPlaten.ProteinAssignment))
			{
				DoChangeProteinAssignment(persistedPlaten.ProteinAssignment);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Restores a pending assignment. SetUpdatingState(true) marks the panel Updating only if
		/// it is currently Available or Error.
		/// </summary>
		public bool ApplyPersistedPendingAssignment(PersistedPlaten persistedPlaten)
		{
			if (persistedPlaten.PendingProteinAssignment != null)
			{
				PendingProteinAssignment = persistedPlaten.PendingProteinAssignment;
				SetUpdatingState(true);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Overwrites the state directly, without the transition rules of TryEnablePlaten and
		/// TryDisablePlaten.
		/// </summary>
		public bool ApplyPersistedPlatenState(PersistedPlaten persistedPlaten)
		{
			if (persistedPlaten.State != PlatenState)
			{
				PlatenState = persistedPlaten.State;
				return true;
			}

			return false;
		}

		public int Key { get; set; }
		public int Cols { get; set; }
		public int Rows { get; set; }
		public string Name { get; private set; }
		/// <summary>
		/// True when the current assignment mixes types with and without a clamshell method.
		/// </summary>
		public bool Misconfigured => IsProteinAssignmentConflicting(ProteinAssignment);
		/// <summary>
		/// Recomputed on every read from the models that are both Enabled and Assigned.
		/// </summary>
		public List<string> ProteinAssignment => ProteinTypeModelDictionary.Values.Where(a => a.Enabled && a.Assigned).Select(a => a.ProteinType).ToList();
		/// <summary>
		/// Null means no assignment is waiting to be applied.
		/// </summary>
		public List<string> PendingProteinAssignment { get; private set; }
		public List<string> DefaultProteinAssignment { get; }
		/// <summary>
		/// Returns true only when the assignment is applied right away. If the new list equals the
		/// current one ignoring case, any pending assignment is dropped, Updating returns to
		/// Available, and the result is false.
		/// </summary>
		public bool TryChangeProteinAssignment(List<string> newAssignment)
		{
			if (ProteinAssignment.IsSame(newAssignment, StringComparer.InvariantCultureIgnoreCase))
			{
				if (PendingProteinAssignment != null)
				{
					PendingProteinAssignment = null;
					SetUpdatingState(false);
				}
				return false;
			}

			// if the panel has grill moves ongoing - as started or canceled - then it will be set up as pending 
			if (IsInClamshellMode)
			{
				// Started or canceled proteins still sitting on a clamshell panel block the
				// change. For example, one started protein is enough to defer any different
				// assignment.
				if (Cells.Any(a => a.Protein != null && (a.Protein.IsStarted || a.Protein.IsCanceled)))
				{
					PendingProteinAssignment = newAssignment;
					SetUpdatingState(true);
					return false;
				}
			}

			// if an assignment change would render empty / unusable cells; this is occurring if sizzler/grill mode would be changed
			if (!IsCompatibleWithAssignment(newAssignment) && !IsEmpty)
			{
				PendingProteinAssignment = newAssignment;
				SetUpdatingState(true);
				return false;
			}

			DoChangeProteinAssignment(newAssignment);
			return true;
		}

		/// <summary>
		/// Rebuilds the Assigned and Enabled flags of every type model, clears the pending
		/// assignment, and then re-derives the panel state.
		/// </summary>
		private void DoChangeProteinAssignment(List<string> newAssignment)
		{
			// Captured before the models change, because Misconfigured reads them.
			var lastStateWasMisconfiguration = Misconfigured;
			
			// An empty assignment forces clamshell mode and segmentation off. It unassigns every
			// type and enables only types that have a clamshell method.
			if (newAssignment.Count == 0)
			{
				IsInClamshellMode = true;
				SegmentationEnabled = false;
				ProteinTypeModelDictionary.Each(a =>
				{
					a.Value.Assigned = false;
					a.Value.Enabled = a.Value.HasClamshellMethod;
				});
			}
			// no change of sizzler/grill mode is allowed; we have grill cells on a clamshell panel
			else if (IsProteinAssignmentConflicting(newAssignment))
			{
				// For a mixed assignment the mode is kept and every type is enabled so the mixture
				// stays visible. Misconfigured then becomes true, and the panel is disabled below.
				ProteinTypeModelDictionary.Each(a =>
				{
					var model = a.Value;
					model.Assigned = newAssignment.Any(pt => pt.CompareIgnoreCase(model.ProteinType));
					model.Enabled = true;
				});
			}
			else
			{
				// The mode flips only when the assignment is incompatible with the current mode.
				// For example, a grill-mode panel given only clamshell types becomes clamshell,
				// and segmentation is turned off.
				IsInClamshellMode = IsCompatibleWithAssignment(newAssignment) ? IsInClamshellMode : !IsInClamshellMode;
				SegmentationEnabled = !IsInClamshellMode && _segmentationWasEnabled;

				// disable / lock all other protein types
				ProteinTypeModelDictionary.Each(a =>
				{
					var model = a.Value;
					model.Assigned = newAssignment.Any(pt => pt.CompareIgnoreCase(model.ProteinType));
					// Only types whose method matches the new mode stay selectable.
					model.Enabled = IsInClamshellMode == model.HasClamshellMethod;
				});
			}

			// Clearing the pending assignment and leaving Updating happen before the enable and
			// disable checks, so TryEnablePlaten is not stopped by the Updating state.
			PendingProteinAssignment = null;
			SetUpdatingState(false);
			// A misconfigured panel becomes Bypassed if any cell is occupied, or Unavailable if
			// empty. A panel recovering from misconfiguration is re-enabled even from Unavailable.
			// Otherwise only panels that are not Bypassed or Unavailable are re-enabled.
			if (Misconfigured)
			{
				TryDisablePlaten();
			}
			else if (lastStateWasMisconfiguration)
			{
				TryEnablePlaten();
			}
			else if (PlatenState != PlatenState.Bypassed && PlatenState != PlatenState.Unavailable)
			{
				TryEnablePlaten();
			}
		}

		/// <summary>
		/// An empty list is compatible only in clamshell mode. Otherwise every type must match the
		/// current mode, so a mixed list is incompatible in both modes.
		/// </summary>
		private bool IsCompatibleWithAssignment(List<string> newAssignment)
		{
			if (newAssignment.Count == 0)
			{
				return IsInClamshellMode;
			}

			if (IsInClamshellMode)
			{
				return newAssignment.All(a => ProteinTypeModelDictionary[a].HasClamshellMethod);
			}

			return newAssignment.All(a => !ProteinTypeModelDictionary[a].HasClamshellMethod);
		}

		public bool IsProteinAssignmentConflicting(List<string> proteinAssignment)
		{
			if (proteinAssignment.IsNullOrEmpty()) return false;
			// Conflicting means the list yields both HasClamshellMethod values. For example, one
			// clamshell type plus one grill type gives 2 distinct values, so the result is true.
			return !(proteinAssignment.Select(a => ProteinTypeModelDictionary[a].HasClamshellMethod).Distinct().Count() == 1);
		}

		/// <summary>
		/// True for Bypassed, Updating and Error as well as Available.
		/// </summary>
		public bool IsEnabled => PlatenState != PlatenState.Unavailable;
		public Dictionary<string, Segment> Segments { get; set; }
		public int PlatenPriority { get; set; }
		public IEnumerable<ProteinCookingTimeConfiguration> ProteinCookingTimeConfigurationList => _proteinCookingTimeConfigurationList;
		public GrillPanelCell[] Cells { get; set; }
		public bool Used { get; set; }

		public bool IsInClamshellMode { get; private set; }

		public bool IsMonitorInClamshellMode { get; }

		public bool SegmentationEnabled { get; private set; }

		/// <summary>
		/// Reads Segments.Count only when segmentation is on.
		/// </summary>
		public bool HasValidSegments => SegmentationEnabled && Segments.Count > 0 && Segments.Any(s => s.Value.IsValid);

// automatic placement - not a manual placement
// Determines if it is possible to auto place another protein
		public bool HasEmptyAutoCells => GeneralCellSequence.Any(cellIndex => Cells[cellIndex - 1].Protein == null);

		/// <summary>
		/// Sequence entries are 1-based cell numbers. A number listed twice in the sequence is
		/// counted twice.
		/// </summary>
		public int EmptyAutoCellsQuantity => GeneralCellSequence.Count(cellIndex => Cells[cellIndex - 1].Protein == null);

// check empty grill
		public bool IsEmpty => Cells.All(a => a.Protein == null);

		public bool IsAvailable => PlatenState == PlatenState.Available;

		/// <summary>
		/// Takes a 0-based index, unlike TryFillCell, which takes a 1-based cell number.
		/// </summary>
		public GrillPanelCell this[int cellIndex] => Cells[cellIndex];

		/// <summary>
		/// Builds Cols*Rows empty cells and tags them with their segments, then sets the initial
		/// state. For example, cols 0 and rows 4 give 3*4 = 12 cells. Segments must not be null.
		/// </summary>
		public Platen(
			int key, int cols, int rows,
			int[] cellSequence,
			bool resetSequenceOnEmptyPanel,
			bool segmentationWasEnabled,
			string name,
			bool isInClamshellMode,
			bool isEnabled,
			IEnumerable<string> proteinAssignments,
			Dictionary<string, Segment> segments,
			IPersistenceService persistenceService,
			ILogger logger,
			II18N i18n,
			IHttpMediaDb iMediaDb,
			bool isMonitorInClamshellMode)
		{
			IsMonitorInClamshellMode = isMonitorInClamshellMode;
			Name = name;
			Key = key;
			Cols = cols > 0 ? cols : DefaultColumnNumber;
			Rows = rows > 0 ? rows : DefaultRowNumber;

			GeneralCellSequence = cellSequence;
			Segments = segments;
			IsInClamshellMode = isInClamshellMode;
			_segmentationWasEnabled = segmentationWasEnabled;
			// Clamshell mode disables segmentation whatever the configuration says.
			SegmentationEnabled = !IsInClamshellMode && _segmentationWasEnabled;
			_proteinPlacementModeIsFirst = resetSequenceOnEmptyPanel;

			DefaultProteinAssignment = proteinAssignments.ToList();

			_persistenceService = persistenceService;
			_logger = logger;
			_i18N = i18n;
			_mediaDb = iMediaDb;

			Cells = new GrillPanelCell[Cols * Rows];
			for (int i = 0; i <= Cells.Length - 1; i++)
			{
				// Each cell carries its 0-based index, which ClearAllProteinsOfAnOrder passes to
				// persistence.
				Cells[i] = new GrillPanelCell(key, i);
			}

			// The type dictionary is still empty at this point, so Misconfigured is false.
			// TryEnablePlaten therefore makes the panel Available, while TryDisablePlaten leaves
			// it Unavailable.
			Segments.Values.Each(SetCellSegment);

			if (isEnabled)
			{
				TryEnablePlaten();
			}
			else
			{
				TryDisablePlaten();
			}
		}

		private void SetCellSegment(Segment segment)
		{
			segment.Cells.ForEach(
				segmentCell =>
				{
					try
					{
						// Segment cell numbers are 1-based. A number that falls outside Cells is
						// logged, and only that cell is skipped.
						Cells[segmentCell - 1].AddSegment(segment.Name);
					}
					catch (Exception ex)
					{
						_logger.WriteDebug("An error has occurred when trying to set the segment {0}".Fmt(segmentCell), ex);
					}
				});
		}

		/// <summary>
		/// Produces text such as "Platen 2 [3/9] | Available", meaning occupied cells out of total
		/// cells.
		/// </summary>
		public override string ToString() => $"Platen {Key} [{Cells.Count(c => c.Protein != null)}/{Cells.Length}] | {PlatenState}";

		public bool ProteinCanNotBePlacedOnThisPlaten(Protein protein)
		{
			// True only when this panel's monitor is in clamshell mode and the protein is a
			// blocked clamshell protein without the highest cook time.
			return IsMonitorInClamshellMode && protein.CookingMethod == CookingMethod.Clamshell && protein.IsBlocked && !protein.IsHighestCookTime;
		}
		/// <summary>
		///     Tries to add the given protein to the indexed cell.
		/// </summary>
		/// <param name="cell">The cell index.</param>
		/// <param name="protein">The protein.</param>
		/// <returns>A value indicating whether adding the protein succeeded.</returns>
		public bool TryFillCell(int cell, Protein protein)
		{
			if (ProteinCanNotBePlacedOnThisPlaten(protein))
			{
				return false;
			}

			if (Cells[cell - 1].Protein != null)
			{
				return false;
			}

			Cells[cell - 1].Protein = protein;
			// The adjustment and alerts are set before persistence, so the stored record includes
			// them.
			SetProteinCookingTime(protein);
			SetProteinAlerts(protein);

			if (protein.IsWaiting)
			{
				protein.Status = ProteinStatus.Placed;
			}

			// A blocked protein is stored as Reserved.
			if (protein.IsBlocked)
			{
				protein.Status = ProteinStatus.Reserved;
			}

			protein.Selected = false;
			protein.PlatenKey = Key;
			// Persistence is keyed by the panel key and the 0-based cell index.
			_persistenceService.StoreGrillPanelCell(Key, cell - 1, protein);
			return true;
		}

		private void SetProteinAlerts(Protein newProtein)
		{
			// Alerts come from the first configuration matching the product code. When no
			// configuration matches, the protein gets an empty alert list.
			var proteinCookingTimeConfiguration = ProteinCookingTimeConfigurationList.FirstOrDefault(a => a.ProductCode == newProtein.ProductCode);
			var alerts = proteinCookingTimeConfiguration?.Alerts.Select(
				alertConfig =>
				{
					string translatedMessage;
					// An ingredient alert lists each matching ingredient as "quantity name".
					// Entries are separated by the two literal characters backslash and n, not by
					// a newline.
					if (alertConfig.IngredientCodes != null && alertConfig.IngredientCodes.Any())
					{
						var ingredientDescription = string.Empty;
						alertConfig.IngredientCodes.Each(ingredientCode =>
						{
							var ingredient = newProtein.Ingredients.FirstOrDefault(i => i.Code == ingredientCode);
							if (ingredient != null)
							{
								ingredientDescription += "{0} {1}\\n".Fmt(ingredient.Quantity, ingredient.Name);
							}
						});

						// Drops the trailing two-character separator. For example, "2 Cheese\n1
						// Bacon\n" becomes "2 Cheese\n1 Bacon".
						if (ingredientDescription.Length > 2)
						{
							ingredientDescription = ingredientDescription.Substring(0, ingredientDescription.Length - 2);
						}

						// When any ingredient matched, the key is switched to the DYNAMIC variant,
						// formatted with the description. Otherwise it switches to the DYNAMIC_NO
						// variant, which takes no argument.
						if (!string.IsNullOrWhiteSpace(ingredientDescription))
						{
							var translationKey = alertConfig.Key.Replace("MSG_LANRAREL_ALRIDEX_ALERT_", "MSG_LANRAREL_ALRIDEX_DYNAMIC_ALERT_");
							translatedMessage = _i18N.GetTranslation(translationKey).Fmt(ingredientDescription);
						}
						else
						{
							var translationKey = alertConfig.Key.Replace("MSG_LANRAREL_ALRIDEX_ALERT_", "MSG_LANRAREL_ALRIDEX_DYNAMIC_ALERT_NO_");
							translatedMessage = _i18N.GetTranslation(translationKey);
						}
					}
					else
					{
						translatedMessage = _i18N.GetTranslation(alertConfig.Key);
					}

					return new Alert
					{
						Id = Guid.NewGuid(),
						Name = translatedMessage,
						Time = alertConfig.CurrentTime == proteinCookingTimeConfiguration.CurrentCookingTime ? newProtein.CookingTime : alertConfig.CurrentTime,
						RequireAck = alertConfig.RequireAck,
						AudioFile = !string.IsNullOrWhiteSpace(alertConfig.AudioFile) ? _mediaDb.GetMediaUrl(alertConfig.AudioFile, string.Empty).ToString() : alertConfig.AudioFile,
						Acked = !alertConfig.RequireAck
					};
				})?.ToList();
			newProtein.Alerts = alerts ?? new List<Alert>();
		}

		public void SetProteinCookingTime(Protein protein)
		{
			// When no configuration matches the product, the adjustment is 0.
			var adjustment = ProteinCookingTimeConfigurationList.FirstOrDefault(a => a.ProductCode == protein.ProductCode)?.Adjustment ?? 0;
			protein.Adjustment = adjustment;
		}

		internal bool TryFillNextCellAutomatically(Protein protein)
		{
			Segment grillPanelSegment = null;
			if (!string.IsNullOrWhiteSpace(protein.Segment))
			{
				// The segment name is lowercased before lookup, so only lowercase keys in Segments
				// can match. An unknown segment falls back to the general search.
				Segments.TryGetValue(protein.Segment.ToLower(), out grillPanelSegment);
			}

			var nextFreeCell = FindNextFreeCell(grillPanelSegment);

			return nextFreeCell.HasValue && TryFillCell(nextFreeCell.Value, protein);
		}

// can potentially include segments
		internal int? FindNextFreeCell(Segment grillPanelSegment = null)
		{
			// Clamshell mode ignores segments entirely.
			if (grillPanelSegment == null || IsInClamshellMode)
			{
				return FindTheNextCellWithoutSegment();
			}

			return FindTheNextCellFromASegment(grillPanelSegment);
		}

		private int? FindTheNextCellWithoutSegment()
		{
			// With valid segments, the general search keeps only cells that belong to some
			// segment, in sequence order. For example, sequence [1,2,3,4] with segments covering
			// {2,4} gives [2,4]. The filtered array still shares the one general cursor.
			var cellSequence = GeneralCellSequence;
			// SegmentationEnabled stated.
			if (HasValidSegments)
			{
				var segmentedCells = Segments.SelectMany(segment => segment.Value.Cells).Distinct();
				cellSequence = GeneralCellSequence.Where(generalCell => segmentedCells.Contains(generalCell)).ToArray();
			}

			return FindNextCell(ref _generalLastCellIndexUsed, cellSequence);
		}

		/// <summary>
		/// Called from FindNextCell only when first-cell placement mode is on.
		/// </summary>
		private void ResetLastUsedCellIndexes()
		{
			Segments.Each(a => a.Value.LastUsedCellIndex = -1);
			_generalLastCellIndexUsed = -1;
		}

		private int? FindTheNextCellFromASegment(Segment grillPanelSegment)
		{
			// The segment's cursor is a property, so it is copied to a local for the ref call and
			// written back afterwards.
			var cellFromSegment = grillPanelSegment.LastUsedCellIndex;
			var cellsForNextSegment = FindNextCell(ref cellFromSegment, grillPanelSegment.Cells.ToArray());
			grillPanelSegment.LastUsedCellIndex = cellFromSegment;
			return cellsForNextSegment;
		}

		/// <summary>
		/// Searches round-robin from the position after the cursor, wrapping around. For example,
		/// cells [5,6,7] with cursor 0 try 6, then 7, then 5. The search stops on returning to the
		/// cursor, gives null if that cell is also full, and moves the cursor only on success.
		/// </summary>
		private int? FindNextCell(ref int lastCellIndexUsed, int[] cellSequence)
		{
			// keep only cells that exist on this platen
			var cells = cellSequence.Where(c => c - 1 < Cells.Length).ToArray();

			if (_proteinPlacementModeIsFirst)
			{
				ResetLastUsedCellIndexes();

				// use the first cell as the next cell
				lastCellIndexUsed = cells.Length - 1;
			}

			// A cursor past the end of a shorter filtered array also restarts the search at
			// position 0.
			if (lastCellIndexUsed == -1 || lastCellIndexUsed > cells.Length - 1)
			{
				lastCellIndexUsed = cells.Length - 1;
			}

			var cellIndexToUse = lastCellIndexUsed + 1;

			if (cellIndexToUse > cells.Length - 1)
			{
				cellIndexToUse = 0;
			}

			// find next free cell
			while (Cells[cells[cellIndexToUse] - 1].Protein != null && cellIndexToUse != lastCellIndexUsed)
			{
				cellIndexToUse++;

				if (cellIndexToUse > cells.Length - 1)
				{
					cellIndexToUse = 0;
				}
			}

			// The loop came full circle and the cursor's own cell is occupied, so no cell is free.
			if (cellIndexToUse == lastCellIndexUsed && Cells[cells[cellIndexToUse] - 1].Protein != null)
			{
				return null;
			}

			// we have a free cell
			lastCellIndexUsed = cellIndexToUse;
			return cells[lastCellIndexUsed];
		}

		public void StartProtein(string proteinKey)
		{
			// Uses the first cell holding the key. The started protein is re-persisted at that
			// index.
			var cellIndex = Array.FindIndex(Cells, p => p.Protein != null && p.Protein.Key == proteinKey);
			if (cellIndex != -1)
			{
				var protein = Cells[cellIndex].Protein;
				protein.Start();
				_persistenceService.StoreGrillPanelCell(Key, cellIndex, protein);
			}
			else
			{
				_logger.WriteDebug("Protein that was selected to be started could not be found.");
			}
		}

		public void ServeProtein(string proteinKey)
		{
			var cellIndex = Array.FindIndex(Cells, p => p?.Protein != null && p.Protein.Key == proteinKey);

			if (cellIndex != -1)
			{
				// The protein is served before the cell is emptied and its persisted record
				// deleted. Used then marks the panel as having served or cleared a protein.
				Cells[cellIndex].Protein.Serve();
				Cells[cellIndex].Protein = null;
				_persistenceService.DeleteGrillPanelCell(Key, cellIndex);
				Used = true;
			}
			else
			{
				_logger.WriteDebug("Protein that was selected to be served could not be found.");
			}
		}

		/// <summary>
		///     Determines if the Protein with the ProteinKey given is currently not placed on the grill.
		/// </summary>
		/// <param name="proteinKey"></param>
		/// <returns></returns>
		public bool IsProteinNotPlacedOnPlaten(string proteinKey)
		{
			return Cells.All(cell => cell.Protein == null || cell.Protein.Key != proteinKey);
		}

		/// <summary>
		/// Returns -1 when no cell holds the key, because FirstOrDefault yields null and no cell is
		/// null.
		/// </summary>
		public int GetIndex(string proteinKey) => Array.IndexOf(Cells, Cells.FirstOrDefault(x => x.Protein != null && x.Protein.Key == proteinKey));

		/// <summary>
		/// Canceled proteins stay in their cells and are re-persisted. While the panel is in
		/// clamshell mode, they defer assignment changes in TryChangeProteinAssignment.
		/// </summary>
		public void CancelProteinsByOrderKey(string orderKey)
		{
			for (var i = 0; i < Cells.Length; i++)
			{
				if (Cells[i] != null && Cells[i].Protein != null && Cells[i].Protein.OrderKey == orderKey)
				{
					Cells[i].Protein.Cancel();
					_persistenceService.StoreGrillPanelCell(Key, i, Cells[i].Protein);
				}
			}
		}

		/// <summary>
		/// Looks up the order key of the protein and clears the whole order. An unknown protein key
		/// does nothing.
		/// </summary>
		public void ClearAllProteinsOfSameOrderKeyByProteinKey(string proteinKey)
		{
			var protein = Cells.FirstOrDefault(p => p?.Protein != null && p.Protein.Key == proteinKey);
			if (protein == null) return;

			ClearAllProteinsOfAnOrder(protein.Protein.OrderKey);
		}

		public void ClearAllProteinsOfAnOrder(string orderKey)
		{
			// Materialized first so the cells can be emptied while iterating. Each removal deletes
			// the persisted record by the cell's own index.
			var cellsToRemove = Cells.Where(p => p?.Protein != null && p.Protein.OrderKey == orderKey).ToList();
			if (!cellsToRemove.Any()) return;
			cellsToRemove.Each(cell =>
			{
				cell.Protein = null;
				_persistenceService.DeleteGrillPanelCell(Key, cell.Index);
				Used = true;
			});
		}

		public int GetNumberOfCellsWhichCanCookProtein(string segment)
		{
			// Falls back to the general sequence length when segmentation is off, no segments
			// exist, or no segment is named. The segment name is matched ignoring case here.
			if (SegmentationEnabled == false || Segments == null || Segments.Any() == false || string.IsNullOrEmpty(segment))
			{
				return GeneralCellSequence.Length;
			}

			var gsSegment = Segments.FirstOrDefault(a => string.Equals(a.Key, segment, StringComparison.InvariantCultureIgnoreCase)).Value;

			// A segment with no cell on this panel also falls back. For example, on 9 cells the
			// segment [8,9,10] counts 2.
			if (gsSegment != null && gsSegment.Cells.Count(c => Cells.Length >= c) == 0)
			{
				return GeneralCellSequence.Length;
			}

			return gsSegment?.Cells.Count(c => Cells.Length >= c) ?? GeneralCellSequence.Length;
		}

		/// <summary>
		/// Applies the same fallbacks as GetNumberOfCellsWhichCanCookProtein, but counts only empty
		/// cells.
		/// </summary>
		public int GetNumberOfEmptyCellsWhichCanCookProtein(string segment)
		{
			var emptyCells = EmptyAutoCellsQuantity;

			if (SegmentationEnabled == false || Segments == null || Segments.Any() == false || string.IsNullOrEmpty(segment))
			{
				return emptyCells;
			}

			var gsSegment = Segments.FirstOrDefault(a => string.Equals(a.Key, segment, StringComparison.InvariantCultureIgnoreCase)).Value;

			if (gsSegment != null && gsSegment.Cells.Count(a => a - 1 < Cells.Length) == 0)
			{
				return emptyCells;
			}

			return gsSegment?.Cells.Count(a => a - 1 < Cells.Length && Cells[a - 1].Protein == null) ?? emptyCells;
		}

		public bool SegmentDefined(string segment)
		{
			// Without segmentation or a segment name, any protein is accepted.
			if (SegmentationEnabled == false || Segments == null || Segments.Any() == false || string.IsNullOrEmpty(segment))
			{
				return true;
			}

			// Otherwise a segment with that name, ignoring case, must have at least one cell on
			// this panel.
			return Segments.FirstOrDefault(a => string.Equals(a.Key, segment, StringComparison.InvariantCultureIgnoreCase) && a.Value.Cells.Any(c => c - 1 < Cells.Length)).Value != null;
		}

		internal void AlertDone(string proteinKey, Guid alertId)
		{
			var cell = Cells.FirstOrDefault(p => p?.Protein != null && p.Protein.Key == proteinKey);
			// Does nothing when no cell holds the protein.
			cell?.Protein.AlertDone(alertId);
		}

		internal void AddConfig(ProteinCookingTimeConfiguration proteinCookingTimeConfiguration)
		{
			// Duplicates are kept, but every lookup uses the first match.
			_proteinCookingTimeConfigurationList.Add(proteinCookingTimeConfiguration);
		}

		internal void ClearConfigs()
		{
			_proteinCookingTimeConfigurationList.Clear();
		}

		/// <summary>
		/// Changes only the configuration. Proteins already placed keep the adjustment they got in
		/// TryFillCell.
		/// </summary>
		public void UpdateProteinConfigTime(int productCode, int adjustment)
		{
			var proteinConfig = ProteinCookingTimeConfigurationList.FirstOrDefault(a => a.ProductCode == productCode);
			if (proteinConfig != null)
			{
				proteinConfig.Adjustment = adjustment;
			}
		}

		public void UpdateAlertConfigTime(int proteinProductCode, string key, int time, int adjustment)
		{
			var productConfig = ProteinCookingTimeConfigurationList.FirstOrDefault(a => a.ProductCode == proteinProductCode);
			// The alert is matched by both key and configured time.
			var alerConfig = productConfig?.Alerts.FirstOrDefault(a => a.Key == key && a.Time == time);
			if (alerConfig != null)
			{
				alerConfig.Adjustment = adjustment;
			}
		}

		public void AlertAcknowledge(string proteinKey, Guid alertId, bool acked)
		{
			var cell = Cells.FirstOrDefault(p => p?.Protein != null && p.Protein.Key == proteinKey);
			cell?.Protein.AlertAcknowledge(alertId, acked);
		}

		/// <summary>
		///     Try to enable a platen. Unless it is already available or updating, it will become available.
		/// </summary>
		public bool TryEnablePlaten()
		{
			if (Misconfigured) return false;

			switch (PlatenState)
			{
				case PlatenState.Available:
				case PlatenState.Updating:
					return false;

				default:
					PlatenState = PlatenState.Available;
					break;
			}

			return true;
		}

		/// <summary>
		///     Try to disable a platen. If it has any proteins, it will become bypassed; if it is empty, it will become unavailable;
		///     an unavailable platen stays unavailable.
		/// </summary>
		public bool TryDisablePlaten()
		{
			switch (PlatenState)
			{
				case PlatenState.Bypassed:
					if (IsEmpty)
					{
						PlatenState = PlatenState.Unavailable;
						return true;
					}

					return false;

				case PlatenState.Unavailable:
					return false;

				default:
					PlatenState = IsEmpty ? PlatenState.Unavailable : PlatenState.Bypassed;
					return true;
			}
		}

		/// <summary>
		/// Passing true moves only Available or Error to Updating. Passing false moves only
		/// Updating back to Available.
		/// </summary>
		private void SetUpdatingState(bool flag)
		{
			if (flag)
			{
				switch (PlatenState)
				{
					case PlatenState.Bypassed:
					case PlatenState.Unavailable:
					case PlatenState.Updating:
						return;

					default:
						PlatenState = PlatenState.Updating;
						break;
				}
			}
			else
			{
				switch (PlatenState)
				{
					case PlatenState.Available:
					case PlatenState.Bypassed:
					case PlatenState.Error:
					case PlatenState.Unavailable:
						return;

					case PlatenState.Updating:
						PlatenState = PlatenState.Available;
						break;
				}
			}
		}
	}
}
