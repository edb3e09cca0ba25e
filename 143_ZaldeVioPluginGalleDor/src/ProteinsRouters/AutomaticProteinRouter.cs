/*
 * Fills empty automatic grill cells one protein at a time, routing the pending proteins of the
 * first order that still has a protein off the grill. Each loop pass picks that order, decides
 * whether it may be placed now, picks a protein, asks platen 1 to fill its next automatic cell and
 * stores the order. When the panel has valid segments, per-segment counts in the order's
 * RequiredSegmentCells are compared with the cells whose Segments list that key. Proteins with no
 * segment fall under NoSegmentKey, which receives whatever segmented cells no other key claims.
 * Any check that fails ends the call, leaving the remaining work for the next call.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Plugin.GalleDor.Model;
using ZaldeVio.Plugin.GalleDor.Persistence;

namespace ZaldeVio.Plugin.GalleDor.ProteinsRouters
{
	/// <summary>
	/// Automatic router that decides which pending protein goes into the next empty automatic cell,
	/// using grill state and persistence passed to the base class.
	/// </summary>
	public class AutomaticProteinRouter : ProteinRouter
	{
		/// <summary>
		/// noSegmentKey is the dictionary key used for counts of proteins whose Segment is null or
		/// blank.
		/// </summary>
		public AutomaticProteinRouter(GalleDorState state, IPersistenceService persistenceService, string noSegmentKey) : base(state, persistenceService, noSegmentKey)
		{

		}

		/// <summary>
		/// Repeats placement until no order is pending, a check refuses the order, or a cell fill
		/// fails; RequiredCells and RequiredSegmentCells are decremented only for orders placed
		/// piece by piece.
		/// </summary>
		public override void FillGrillCellAutomatically()
		{
			if (!State.GrillPanel.HasEmptyAutoCells)
			{
				return;
			}

			while (true)
			{
				var nextOrder = GetNextOrderToBePlaced();

				if (nextOrder == null)
				{
					return;
				}

				// A true result here holds the whole grill for this call.
				if (OrderCanBeSplitInEqualPartsAndPlaced(nextOrder))
				{
					return;
				}

				var orderCouldBePlacedAtSameTimeOnEmptyGrill = OrderCouldBePlacedAtSameTimeOnEmptyGrill(nextOrder);

				// An unstarted order that fits the empty grill waits until all of its unplaced
				// proteins fit at once.
				if (orderCouldBePlacedAtSameTimeOnEmptyGrill && nextOrder.HasntStarted && !GrillPanelHasEnoughCellsAvailable(nextOrder))
				{
					return;
				}

				var proteinToBePlaced = GetTheNextProtein(nextOrder);

				if (proteinToBePlaced == null)
				{
					// No protein was chosen, so the order and checks are evaluated again.
					continue;
				}

				if (ProteinSegmentIsFull(proteinToBePlaced))
				{
					return;
				}

				// A started order that fits the empty grill needs enough free cells in this
				// protein's segment for its remaining required count.
				if (orderCouldBePlacedAtSameTimeOnEmptyGrill && nextOrder.HasStarted && !GrillPanelSegmentHasEnoughCellsAvailable(proteinToBePlaced.Segment, nextOrder))
				{
					return;
				}

				// A failed fill stops the loop and leaves the rest for a later call.
				if (!State.GrillPanel.GetPlaten(1).TryFillNextCellAutomatically(proteinToBePlaced))
				{
					return;
				}

				// The order is stored right after its cell is filled, before the counters below
				// are decremented.
				PersistenceService.StoreOrder(nextOrder);

				// An order placed in one go keeps its required counts unchanged.
				if (!nextOrder.HasStarted && orderCouldBePlacedAtSameTimeOnEmptyGrill)
				{
					continue;
				}

				nextOrder.RequiredCells--;
				nextOrder.RequiredSegmentCells[proteinToBePlaced.Segment ?? NoSegmentKey]--;
			}
		}


		/// <summary>
		/// Without segments, true only when some protein is placed and RequiredCells is a multiple
		/// of AutomaticCellsAvailable greater than it: with 4 available, 8 gives true, while 4 or 6
		/// give false.
		/// </summary>
		private bool OrderCanBeSplitInEqualPartsAndPlaced(Order order)
		{
			if (!State.GrillPanel.HasValidSegments)
			{
				if (!order.Proteins.Any(a => a.IsPlaced))
				{
					return false;
				}

				if (order.RequiredCells <= AutomaticCellsAvailable || order.RequiredCells % AutomaticCellsAvailable != 0)
				{
					return false;
				}

				return true;
			}

			var nextProteinInOrder = GetNextProteinConsideringSegmentation(order);

			// With segments, the check applies only once a protein of the next protein's segment
			// is already placed; then pending proteins of that segment must exceed its cells and
			// be an exact multiple, e.g. 6 proteins over 3 cells.
			var orderChanged = order.Proteins.Any(a => a.IsPlaced && a.Segment == nextProteinInOrder.Segment);
			var cellsCountVsProteinsCount = GetCellsVsProteinsCount(order, nextProteinInOrder.Segment ?? NoSegmentKey).Value;
			if (orderChanged && cellsCountVsProteinsCount.ProteinsCount > cellsCountVsProteinsCount.CellsCount && cellsCountVsProteinsCount.CellsCount != 0
				&& cellsCountVsProteinsCount.ProteinsCount % cellsCountVsProteinsCount.CellsCount == 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Without segments nothing counts as full; a segment named by some cell is full when every
		/// cell listing it holds a protein, otherwise every segmented cell must be occupied.
		/// </summary>
		private bool ProteinSegmentIsFull(Protein nextProtein)
		{
			if (!State.GrillPanel.HasValidSegments)
			{
				return false;
			}

			if (!string.IsNullOrWhiteSpace(nextProtein.Segment) && State.GrillPanel.AllPlatenCells.Any(cell => cell.Segments.Contains(nextProtein.Segment)))
			{
				return State.GrillPanel.AllPlatenCells.Where(cell => cell.Segments.Contains(nextProtein.Segment)).All(cell => cell.Protein != null);
			}

			return State.GrillPanel.AllPlatenCells.Where(cell => cell.Segments.Any()).All(cell => cell.Protein != null);
		}

		/// <summary>
		/// Counts free cells; under segmentation a blank or NoSegmentKey segment accepts any free
		/// cell, and the total is compared with that segment's required count, or with
		/// RequiredCells without segments.
		/// </summary>
		private bool GrillPanelSegmentHasEnoughCellsAvailable(string segment, Order order)
		{
			var requiredCells = State.GrillPanel.HasValidSegments ? order.RequiredSegmentCells[segment ?? NoSegmentKey] : order.RequiredCells;

			return State.GrillPanel.AllPlatenCells.Count(cell => State.GrillPanel.HasValidSegments ? cell.Protein == null && (cell.Segments.Contains(segment) || (string.IsNullOrWhiteSpace(segment) || segment == NoSegmentKey)) : cell.Protein == null) >= requiredCells;
		}

		private Protein GetTheNextProtein(Order order)
		{
			if (!State.GrillPanel.HasValidSegments)
			{
				return GetNextProteinWithoutSegmentation(order);
			}

			return GetNextProteinConsideringSegmentation(order);
		}

		/// <summary>
		/// For each segment key of the order, pairs the cells listing it with the pending proteins
		/// whose Segment equals it.
		/// </summary>
		private KeyValuePair<string, CellsVsProteinsCount> GetCellsVsProteinsCount(Order order, string segment)
		{
			var cellsCountVsProteinsCountForEachSegment = order.RequiredSegmentCells.ToDictionary(a => a.Key, (_) => new CellsVsProteinsCount
			{
				CellsCount = State.GrillPanel.AllPlatenCells.Count(cell => cell.Segments.Contains(_.Key)),
				ProteinsCount = order.PendingProteins.Count(protein => protein.Segment == _.Key)
			});

			if (cellsCountVsProteinsCountForEachSegment.ContainsKey(NoSegmentKey))
			{
				// NoSegmentKey gets the segmented cells left after the named keys: 10 segmented
				// cells with 4 under one key and 3 under another leaves 3.
				cellsCountVsProteinsCountForEachSegment[NoSegmentKey].CellsCount = State.GrillPanel.AllPlatenCells.Count(cell => cell.Segments.Any()) - cellsCountVsProteinsCountForEachSegment.Where(a => a.Key != NoSegmentKey).Sum(a => a.Value.CellsCount);
			}

			return cellsCountVsProteinsCountForEachSegment.FirstOrDefault(a => a.Key == segment);
		}

		/// <summary>
		/// Tries the highest cook time group first, then other segments, then any unplaced pending
		/// protein with the longest cooking time.
		/// </summary>
		private Protein GetNextProteinConsideringSegmentation(Order order)
		{
			var nextProtein = TryGetNextProteinFromTheHighestCookTimeGroup(order);

			if (nextProtein != null)
			{
				return nextProtein;
			}

			nextProtein = TryGetNextProteinFromTheProteinsWithoutTheHighestCookTime(order);

			if (nextProtein != null)
			{
				return nextProtein;
			}

			return TryGetNextProteinFromThePendingProteins(order);
		}

		private Protein TryGetNextProteinFromThePendingProteins(Order order)
		{
			return order.PendingProteins
				.OrderByDescending(orderProtein => orderProtein.SmartRoutingCookingTime)
				.FirstOrDefault(orderProtein => State.GrillPanel.IsProteinNotPlacedOnGrill(orderProtein.Key));
		}

		private Protein TryGetNextProteinFromTheProteinsWithoutTheHighestCookTime(Order order)
		{
			// Capacity of a segment is its platen segment cells when any platen segment can cook
			// it, else AutomaticCellsAvailable.
			var highestCooktimeProteinSegments = order.Proteins.Where(p => p.SmartRoutingCookingTime == order.HighestCookTime).Select(p => p.Segment ?? NoSegmentKey).Distinct();
			var result = order.RequiredSegmentCells.Select(segment =>
			{
				var cellsWhichCanCookSegment = State.GrillPanel.CanAnyPlatenSegmentCookProtein(segment.Key) ? State.GrillPanel.GetNumberOfPlatenSegmentCellsWhichCanCookProtein(segment.Key) : AutomaticCellsAvailable;
				var segmentProteins = order.PendingProteins.Where(protein => protein.Segment == segment.Key && State.GrillPanel.IsProteinNotPlacedOnGrill(protein.Key)).ToList();
				return new
				{
					segment.Key,
					pendingProteinToBeSelected = segmentProteins.FirstOrDefault(),
					pendingProteinsCount = segmentProteins.Count,
					highest = highestCooktimeProteinSegments.Contains(segment.Key),
					canBeEntirellyPlaced = segment.Value <= cellsWhichCanCookSegment
				};
			}).ToList();

			// Looks at segments without a highest cook time protein, in descending cook time of
			// each segment's first unplaced protein.
			foreach (var resultItem in result.Where(a => !a.highest && a.pendingProteinToBeSelected != null).OrderByDescending(a => a.pendingProteinToBeSelected.SmartRoutingCookingTime))
			{
				// A segment that cannot be placed in one go is served at once; one that fits waits
				// until no highest cook time segment has pending proteins.
				if (!resultItem.canBeEntirellyPlaced)
				{
					return resultItem.pendingProteinToBeSelected;
				}

				if (resultItem.canBeEntirellyPlaced && result.Where(a => a.highest).All(a => a.pendingProteinsCount == 0))
				{
					return resultItem.pendingProteinToBeSelected;
				}
			}

			return null;
		}

		/// <summary>
		/// Visits highest cook time segments with the largest shortfall of capacity against
		/// required cells first, ties going to the segment with more free cells.
		/// </summary>
		private Protein TryGetNextProteinFromTheHighestCookTimeGroup(Order order)
		{
			foreach (var highestCooktimeProteinSegment in order.Proteins.Where(p => p.SmartRoutingCookingTime == order.HighestCookTime).Select(p => p.Segment ?? NoSegmentKey).Distinct()
				.OrderByDescending(segmentKey =>
				{
					var cellsWhichCanCookSegment = State.GrillPanel.CanAnyPlatenSegmentCookProtein(segmentKey) ? State.GrillPanel.GetNumberOfPlatenSegmentCellsWhichCanCookProtein(segmentKey) : AutomaticCellsAvailable;
					return order.RequiredSegmentCells[segmentKey] - cellsWhichCanCookSegment;
				}).ThenByDescending(s =>
				{
					if (string.IsNullOrWhiteSpace(s))
					{
						return State.GrillPanel.AllPlatenCells.Count(c => c.Protein == null && c.Segments.Any());
					}

					return State.GrillPanel.AllPlatenCells.Count(c => c.Protein == null && c.Segments.Contains(s));
				}))
			{
				// A blank key is compared against all free segmented cells instead of cells
				// listing it.
				var needed = order.RequiredSegmentCells[highestCooktimeProteinSegment];

				int platenSegmentKeyCount;
				int availableCount;

				if (State.GrillPanel.CanAnyPlatenSegmentCookProtein(highestCooktimeProteinSegment))
				{
					platenSegmentKeyCount = State.GrillPanel.GetNumberOfPlatenSegmentCellsWhichCanCookProtein(highestCooktimeProteinSegment);
					availableCount = State.GrillPanel.AllPlatenCells.Count(cell => cell.Protein == null && cell.Segments.Contains(highestCooktimeProteinSegment));
				}
				else
				{
					platenSegmentKeyCount = AutomaticCellsAvailable;
					availableCount = State.GrillPanel.AllPlatenCells.Count(cell => cell.Protein == null && cell.Segments.Any());
				}

				// Needing more than capacity, e.g. 5 against 4, returns this segment's longest
				// cooking unplaced protein; a null result there ends the search without trying
				// later segments.
				if (needed > 0 && needed > platenSegmentKeyCount)
				{
					return order.PendingProteins
						.OrderByDescending(orderProtein => orderProtein.SmartRoutingCookingTime)
						.FirstOrDefault(orderProtein => orderProtein.Segment == highestCooktimeProteinSegment && State.GrillPanel.IsProteinNotPlacedOnGrill(orderProtein.Key));
				}

				// When the need fits the free cells, e.g. 3 needed with 3 free, the longest
				// cooking unplaced protein of any segment is returned.
				if (needed > 0 && needed <= availableCount)
				{
					return order.PendingProteins
						.OrderByDescending(orderProtein => orderProtein.SmartRoutingCookingTime)
						.FirstOrDefault(orderProtein => State.GrillPanel.IsProteinNotPlacedOnGrill(orderProtein.Key));
				}
			}

			return null;
		}

		private Protein GetNextProteinWithoutSegmentation(Order order)
		{
			return order.PendingProteins
				.OrderByDescending(orderProtein => orderProtein.SmartRoutingCookingTime)
				.FirstOrDefault(orderProtein => State.GrillPanel.IsProteinNotPlacedOnGrill(orderProtein.Key));
		}

		/// <summary>
		/// Judges capacity against every cell listing each segment, occupied or not, as if the
		/// grill were empty.
		/// </summary>
		private bool OrderCouldBePlacedAtSameTimeOnEmptyGrill(Order order)
		{
			if (!State.GrillPanel.HasValidSegments)
			{
				return order.RequiredCells <= AutomaticCellsAvailable;
			}

			var cellsNeededForOrder = order.RequiredSegmentCells.ToDictionary(a => a.Key, (_) => State.GrillPanel.AllPlatenCells.Count(cell => cell.Segments.Contains(_.Key)));

			if (cellsNeededForOrder.ContainsKey(NoSegmentKey))
			{
				FillCellsWhichHaveNoDedicatedSegment(cellsNeededForOrder);
			}

			return HasEnoughCellsInCollectionOfAvailableCells(order, cellsNeededForOrder);
		}

		/// <summary>
		/// Under segmentation, capacity per segment of the unplaced proteins is the free cells
		/// listing it; the protein counts from the grouping are replaced by those cell counts.
		/// </summary>
		private bool GrillPanelHasEnoughCellsAvailable(Order order)
		{
			if (State.GrillPanel.HasValidSegments)
			{
				var cellsAvaiableFromAllSegments = order.PendingProteins.Where(protein => State.GrillPanel.IsProteinNotPlacedOnGrill(protein.Key))
					.GroupBy(protein => protein.Segment)
					.ToDictionary(groupedSegment => groupedSegment.Key ?? NoSegmentKey, groupedSegment => groupedSegment.Count())
					.ToDictionary(a => a.Key, (_) => State.GrillPanel.AllPlatenCells.Count(cell => cell.Protein == null && cell.Segments.Contains(_.Key)));

				if (cellsAvaiableFromAllSegments.ContainsKey(NoSegmentKey))
				{
					FillCellsWhichHaveNoDedicatedSegment(cellsAvaiableFromAllSegments);
				}

				return HasEnoughCellsInCollectionOfAvailableCells(order, cellsAvaiableFromAllSegments);
			}
			else
			{
				var availableCells = order.PendingProteins.Count(protein => State.GrillPanel.IsProteinNotPlacedOnGrill(protein.Key));

				// Without segments, an order that fits the automatic cells is refused only when
				// its unplaced proteins outnumber the empty automatic cells.
				if (order.RequiredCells <= AutomaticCellsAvailable && availableCells > State.GrillPanel.EmptyAutoCellsQuantity)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Overwrites the NoSegmentKey entry in place with segmented cells, occupied or not, minus
		/// the other entries' sum.
		/// </summary>
		private void FillCellsWhichHaveNoDedicatedSegment(IDictionary<string, int> cellsNeededForOrder)
		{
			cellsNeededForOrder[NoSegmentKey] = State.GrillPanel.AllPlatenCells.Count(cell => cell.Segments.Any()) - cellsNeededForOrder.Where(a => a.Key != NoSegmentKey).Sum(a => a.Value);
		}

		/// <summary>
		/// Consumes the passed dictionary: each unplaced protein takes one cell from its own
		/// segment, while a blank one takes from the first entry still above zero or else the first
		/// entry. With {A:2, NoSegmentKey:1} and proteins A, A and blank, A ends at 0 and
		/// NoSegmentKey at 0, so the result is true.
		/// </summary>
		private bool HasEnoughCellsInCollectionOfAvailableCells(Order order, Dictionary<string, int> cellsAvailableForOrder)
		{
			order.PendingProteins.Where(protein => State.GrillPanel.IsProteinNotPlacedOnGrill(protein.Key)).Each(protein =>
			{
				if (!string.IsNullOrWhiteSpace(protein.Segment))
				{
					cellsAvailableForOrder[protein.Segment]--;
				}
				else
				{
					var segmentWithCellsAvailable = cellsAvailableForOrder.FirstOrDefault(s => s.Value > 0);

					if (!segmentWithCellsAvailable.Equals(default(KeyValuePair<string, int>)))
					{
						cellsAvailableForOrder[segmentWithCellsAvailable.Key]--;
					}
					else
					{
						cellsAvailableForOrder[cellsAvailableForOrder.First().Key]--;
					}
				}
			});

			return cellsAvailableForOrder.All(s => s.Value >= 0);
		}

		/// <summary>
		/// Picks the first order in State.Orders with a pending protein not yet on the grill; the
		/// flag stops checking once one is found.
		/// </summary>
		private Order GetNextOrderToBePlaced()
		{
			var nextOrder = State.Orders.FirstOrDefault(order =>
			{
				var orderWasTotallyPlaced = true;

				order.PendingProteins.Each(orderProtein =>
				{
					if (!orderWasTotallyPlaced)
					{
						return;
					}

					if (State.GrillPanel.IsProteinNotPlacedOnGrill(orderProtein.Key))
					{
						orderWasTotallyPlaced = false;
					}
				});

				return !orderWasTotallyPlaced;
			});

			if (nextOrder == null)
			{
				return null;
			}

			// In manual semi-automatic mode, routing pauses while any highest cook time protein of
			// that order has not started.
			if (State.Manual && State.SemiAutomatic && nextOrder.Proteins.Any(p => p.SmartRoutingCookingTime == nextOrder.HighestCookTime && !p.WasStarted))
			{
				return null;
			}

			return nextOrder;
		}
	}
}
